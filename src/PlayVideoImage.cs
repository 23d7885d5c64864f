using System;

[Serializable]
public class PlayVideoImage : UnityEngine.MonoBehaviour
{
    public string imageFolderName = string.Empty;
    public bool MakeTexture;
    public UnityScript.Lang.Array pictures = new UnityScript.Lang.Array();
    public bool loop;
    public int counter;
    public bool Film = true;
    public float PictureRateInSeconds = 1;
    private float nextPic;
    public float timer;
    public bool isFinish;
    public virtual void  Awake ()
    {
        isFinish = false;
        if (Film)
        {
            // When Film is set, the inspector rate is replaced by 0.0326 seconds, roughly 30
            // frames per second.
            PictureRateInSeconds = 0.0326f;
        }
        UnityEngine.Object[] textures = UnityEngine.Resources.LoadAll(imageFolderName, typeof(UnityEngine.Texture));
        for (int i = 0; i < textures.Length; i++)
        {
            object pic = textures[i];
            UnityEngine.Debug.Log("found");
            pictures.Add(pic);
        }
    }
    
    public virtual void  LoadScene ()
    {
        UnityEngine.Application.LoadLevel("GameScene");
    }
    
    public virtual void  Update ()
    {
        // This keeps counting even after finishing, because the early return comes after it.
        timer += UnityEngine.Time.deltaTime;
        if (isFinish)
        {
            return;
        }
        if (UnityEngine.Time.time > nextPic)
        {
            nextPic = UnityEngine.Time.time + PictureRateInSeconds;
            if (MakeTexture && counter < pictures.length)
            {
                UnityEngine.Debug.Log("timer==" + timer);
                UnityEngine.Material m = renderer.material;
                m.mainTexture = (UnityEngine.Texture)pictures[counter];
            }
            counter++;
        }
        // Finishing needs both the frames to be used up and the sound to be stopped. An empty
        // folder meets the first condition at once, so playback ends as soon as the audio is
        // silent. With loop set, the film starts over instead of loading the game.
        if (counter >= pictures.length && !audio.isPlaying)
        {
            isFinish = !loop;
            if (isFinish)
            {
                LoadScene();
            }
            UnityEngine.Debug.Log("fertig");
            if (loop)
            {
                counter = 0;
            }
        }
    }
}
