using UnityEngine;

/// <summary>
/// Shows the egg just drawn, of its grade, growing into view; then touchToContinue is set and the
/// release of the next tap runs the callback once and removes the animation.
/// </summary>
public class DrawNewEggAnimation : MonoBehaviour {

	public delegate void MyDelegate();
	private MyDelegate cb;
	public bool touchToContinue;
	public float speed = 2.0f;
	protected string imagePath = "Images/UI/Upgrade/FX/Egg_";

	public void PlayAnimation(MyDelegate callBack, int grade){
		cb = callBack;
		touchToContinue = false;
		GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load(imagePath + grade, typeof(Sprite));
		transform.localScale = new Vector2(0, 0);
	}

	void Update(){
		if(!touchToContinue){
			float scale = Mathf.Clamp01(transform.localScale.x + Time.deltaTime * speed);
			transform.localScale = new Vector2(scale, scale);
			touchToContinue = scale >= 1;
		}else if(Input.GetMouseButtonUp(0)){
			touchToContinue = false;
			if(cb != null){
				cb();
			}
			Destroy(gameObject);
		}
	}
}
