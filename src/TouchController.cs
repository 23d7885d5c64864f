/// <summary>
/// Whether the main screen takes touches; popups turn it off while they need the player's
/// attention.
/// </summary>
public class TouchController {

	private static TouchController instance;
	public bool canTouch = true;

	public static TouchController GetInstance(){
		if(instance == null){
			instance = new TouchController();
		}
		return instance;
	}

	public void SetTouchEvent(bool enable){
		canTouch = enable;
	}
}
