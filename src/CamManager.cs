/*
 * Keeps one of four camera rigs active and moves between them behind a screen fade. Start
 * activates the rig for the inspector-chosen mode and records the pedestrian camera's starting
 * pose. Every later switch goes through SwicthCameraModeCor, which advances cameraMode one step
 * along Facade, FacadeB, Pieton, Orbital and back to Facade, so each public Set method stores the
 * mode just before the one it wants. bisFading stops a second switch from starting while one is
 * under way, and each switch hides the facade panel, repoints the compass, resets the pedestrian
 * camera and closes open info panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CamManager : MonoBehaviour {
    /// <summary>
    /// The coroutine cycles Facade, FacadeB, Pieton, Orbital, which is not the order declared here.
    /// </summary>
    public enum CameraMode { Facade, FacadeB, Orbital, Pieton }

	/// <summary>
	/// Info panels that are closed through their own toggle after every camera switch.
	/// </summary>
	public List<InfoManager> InfoManagerToSetAtCameraSwitches;

    public GameObject OrbitalCam;
    public GameObject FacadeCam;
    public GameObject FacadeCamB;
    public GameObject PietonCam;

    public TweenPosition facadePanelTween;
    /// <summary>
    /// Tracks which way the facade panel tween last played; it starts false, so the first toggle
    /// shows the panel.
    /// </summary>
    bool bFacadePanelShown;

	public CameraMode cameraMode = CameraMode.Facade;

    public GameObject Boussole;

    /// <summary>
    /// True from the start of a switch until its fade-in has finished.
    /// </summary>
    bool bisFading;

    /// <summary>
    /// Pose of the pedestrian camera taken at Start and restored after every switch.
    /// </summary>
    Vector3 m_FPBasePos;
    Quaternion m_FPBaseRot;

	// Use this for initialization
	void Start () {
        if (PietonCam) {
            m_FPBasePos = PietonCam.transform.position;
            m_FPBaseRot = PietonCam.transform.rotation;
        }

		Application.targetFrameRate = 60;
		// Unlike the coroutine, this does not advance the mode: the rig matching the inspector
		// value is shown as it is.
		switch (cameraMode) {
		case CameraMode.Facade:
			OrbitalCam.SetActive(false);
			PietonCam.SetActive(false);
			FacadeCam.SetActive(true);
            FacadeCamB.SetActive(false);
            cameraMode = CameraMode.Facade;
			break;
        case CameraMode.FacadeB:
            OrbitalCam.SetActive(false);
            PietonCam.SetActive(false);
            FacadeCam.SetActive(false);
            FacadeCamB.SetActive(true);
            cameraMode = CameraMode.FacadeB;
            break;
        case CameraMode.Orbital:
			OrbitalCam.SetActive(true);
            FacadeCamB.SetActive(false);
            PietonCam.SetActive(false);
			FacadeCam.SetActive(false);
            cameraMode = CameraMode.Orbital;
			break;
        case CameraMode.Pieton:
			OrbitalCam.SetActive(false);
            FacadeCamB.SetActive(false);
            PietonCam.SetActive(true);
			FacadeCam.SetActive(false);
            cameraMode = CameraMode.Pieton;
			break;
		}
	}

    public void SwicthCameraMode(){
        if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){return;}
        // Only a double tap on the first touch starts a switch, and only when no fade is running;
        // on platforms other than Android and iPhone the call does nothing.
        if(Input.GetTouch(0).tapCount != 2 || bisFading){return;}
        StartCoroutine(SwicthCameraModeCor());
    }

	/// <summary>
	/// Stores Orbital, the mode before Facade in the cycle, so the coroutine's advance step
	/// activates FacadeCam.
	/// </summary>
	public void SetFacadeCam(){
		cameraMode = CameraMode.Orbital;
        if (!bisFading) {
            StartCoroutine(SwicthCameraModeCor());
        }
	}

    public void SetPietonCam() {
        // Stores FacadeB so the advance step lands on Pieton.
        cameraMode = CameraMode.FacadeB;
        if (!bisFading) {
            StartCoroutine(SwicthCameraModeCor()); 
        }
    }

    public void SetFacadeBCam() {
        // Stores Facade so the advance step lands on FacadeB.
        cameraMode = CameraMode.Facade;
        if (!bisFading) {
            StartCoroutine(SwicthCameraModeCor());
        }
    }
    public void SetOrbitalCam() { 
        // Stores Pieton so the advance step lands on Orbital.
        cameraMode = CameraMode.Pieton;
        if (!bisFading) {
            StartCoroutine(SwicthCameraModeCor());
        }
    }

    public void HideFacadePanel() {
        bFacadePanelShown = false;
        facadePanelTween.PlayReverse();
    }

    public void ShowFacadePanel() {
        bFacadePanelShown = true;
        facadePanelTween.PlayForward();
    }

    /// <summary>
    /// The direction of the tween follows the stored flag, not the tween's current position.
    /// </summary>
    public void ToggleFacadePanel() {
        if (bFacadePanelShown) {
            HideFacadePanel();
        } else {
            ShowFacadePanel();
        }
    }

	void CloseAllInfoPanels() {
		// Toggles only panels that report themselves open, so closed ones stay closed.
		foreach(InfoManager im in InfoManagerToSetAtCameraSwitches) {
			if(im.bIsOpen) {
				im.ToggleInfoPanel();
			}
		}
	}
    void UpdateBoussole() {
        if (!Boussole) { return; }
        // Points the compass at whichever camera is now Camera.main; it runs after the rig swap so
        // the newly active camera is the one found.
        Boussole.GetComponent<ConnectTransform>().connectedTransform = Camera.main.transform;
    }

    IEnumerator SwicthCameraModeCor() {
        // The facade panel is hidden at the start of every switch, whatever its previous state.
        HideFacadePanel();
        bisFading = true;
		GameObject fade = Instantiate(Resources.Load("Fade")) as GameObject;
		fade.transform.position = Vector3.zero;
        // Keeps the fade overlay alive if a scene load happens during the fade.
        DontDestroyOnLoad(fade);
        TweenAlpha ta = fade.GetComponent<TweenAlpha>();
        // Waiting one TweenAlpha duration here, and again after PlayReverse, brackets the swap
        // with the fade; with a 0.3 s duration, bisFading stays true for about 0.3 + 0.5 + 0.3 =
        // 1.1 s.
        yield return new WaitForSeconds(ta.duration);
        // Advances to the next mode in the cycle and activates only its rig.
        switch (cameraMode) {
            case CameraMode.Facade:
                FacadeCamB.SetActive(true);
                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                cameraMode = CameraMode.FacadeB;
				break;
            case CameraMode.FacadeB:
                FacadeCamB.SetActive(false);
                OrbitalCam.SetActive(false);
                PietonCam.SetActive(true);
                FacadeCam.SetActive(false);
                cameraMode = CameraMode.Pieton;
                break;
            case CameraMode.Orbital:
                FacadeCamB.SetActive(false);
                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(true);
                cameraMode = CameraMode.Facade;
                break;
            case CameraMode.Pieton:
                FacadeCamB.SetActive(false);
                OrbitalCam.SetActive(true);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                cameraMode = CameraMode.Orbital;
                break;
        }
        yield return new WaitForSeconds(0.5f);
        UpdateBoussole();
        // The pedestrian camera is put back to its starting pose on every switch, so any movement
        // made in that mode is lost.
        PietonCam.transform.position = m_FPBasePos;
        PietonCam.transform.rotation = m_FPBaseRot;
        CloseAllInfoPanels();
        ta.PlayReverse();
        yield return new WaitForSeconds(ta.duration);
		Destroy(fade);
        bisFading = false;
        yield return null;
    }
}
