using UnityEngine;

/// <summary>
/// The album's enlarged card: it shows at full size in the centre, and the next tap removes it and
/// gives the album back its input.
/// </summary>
public class AlbumPreviewCard : MonoBehaviour {

	void Start () {
		transform.position = new Vector3(0, 0, transform.position.z);
		transform.localScale = new Vector2(1, 1);
	}

	void Update () {
		if(Input.GetMouseButtonUp(0)){
			GameObject.Find("AlbumPopup").GetComponent<AlbumPopup>().FinishPreviewCard();
			Destroy(gameObject);
		}
	}
}
