/*
 * Checks that the lock hides the plan, legend and search panels and shows them again only once the
 * input holds the right password, clearing a wrong entry and showing an error a frame later.
 */
using UnityEngine;
using Xunit;

public class LockTests : Host {

	[Fact]
	public void PlanStaysHiddenUntilThePasswordIsRight() {
		LockPlanDeVente lockPlan = Add<LockPlanDeVente>("Lock");
		UIInput input = lockPlan.gameObject.AddComponent<UIInput>();
		input.label = Add<UILabel>("Label");
		GameObject[] panels = { lockPlan.planDeVente = Make("Plan"), lockPlan.legende = Make("Legende"), lockPlan.recherche = Make("Recherche") };
		Frames(1);
		Assert.All(panels, p => Assert.True(p.activeSelf));
		// The panels are still active after the first frame and are hidden after the second.
		Frames(1);
		Assert.All(panels, p => Assert.False(p.activeSelf));

		lockPlan.CheckPass();
		Frames(1);
		Assert.Equal("", input.label.text);

		input.value = "wrong";
		lockPlan.CheckPass();
		// A wrong entry is cleared at once, but the error text appears only on the next frame.
		Assert.Equal("", input.value);
		Assert.Equal("", input.label.text);
		Frames(1);
		Assert.Equal("Mot de passe incorrect", input.label.text);
		Assert.All(panels, p => Assert.False(p.activeSelf));

		input.value = "vente";
		lockPlan.CheckPass();
		Frames(1);
		Assert.All(panels, p => Assert.True(p.activeSelf));
		// Unity-style null: the lock is expected to be destroyed once it unlocks.
		Assert.True(lockPlan == null);
	}
}
