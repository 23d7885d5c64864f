using UnityEngine;

/// <summary>
/// The album's enlarged card: it grows from the tapped card to full size at the centre, and the
/// next tap removes it and gives the album back its input.
/// </summary>
public class AlbumPreviewCard : MonoBehaviour {

	public float speed = 3.0f;

	void Update () {
		if(transform.localScale.x < 1){
			float scale = Mathf.Clamp01(transform.localScale.x + Time.deltaTime * speed);
			transform.localScale = new Vector2(scale, scale);
			transform.position = Vector3.Lerp(transform.position, new Vector3(0, 0, transform.position.z), scale < 1 ? Time.deltaTime * speed * 2 : 1);
		}else if(Input.GetMouseButtonUp(0)){
			GameObject.Find("AlbumPopup").GetComponent<AlbumPopup>().FinishPreviewCard();
			Destroy(gameObject);
		}
	}
}
