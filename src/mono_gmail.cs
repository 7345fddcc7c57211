using UnityEngine;

public class mono_gmail : MonoBehaviour
{
	public void SendMail(string p_MailTo , string p_customerName , string p_customerMail , string p_customerText)
	{
		string URI = "mailto:"+p_MailTo+"?subject="+WWW.EscapeURL(p_customerName)+"%20vous%20contacte%20depuis%20l%27application%20mobile%20Residence%20Demo&body=mon%20adresse%20mail%20%3A%20"+WWW.EscapeURL(p_customerMail+"\n"+p_customerText);
		// EscapeURL turns spaces into '+', which mail clients keep literally in mailto links.
		// Literal '+' in the escaped fields is already escaped to %2B, so it is not affected.
		URI = URI.Replace("+" , "%20");
		print(URI);
		Application.OpenURL(URI);
	}
}
