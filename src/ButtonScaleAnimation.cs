using UnityEngine;

/// <summary>
/// A bounce of the object it sits on, such as the coin icon when coins come in.
/// </summary>
public class ButtonScaleAnimation : ButtonAnimation {

	public void playAnimation(){
		playAnimation(gameObject);
	}
}
