using System;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class PlayVideoImage : UnityEngine.MonoBehaviour
{
    public string imageFolderName = string.Empty;
    public bool MakeTexture = default(bool);
    public UnityScript.Lang.Array pictures = new UnityScript.Lang.Array();
    public bool loop = default(bool);
    public int counter = default(int);
    public bool Film = true;
    public float PictureRateInSeconds = 1;
    private float nextPic = default(float);
    public float timer = default(float);
    public bool isFinish = default(bool);
    public virtual void  Awake ()
    {
        bool c = true;
        isFinish = false;
        if (Film == c)
        {
            // When Film is set, the inspector rate is replaced by 0.0326 seconds, roughly 30
            // frames per second.
            PictureRateInSeconds = 0.0326f;
        }
        { 
            System.Array el2 = ((System.Array)(UnityEngine.Resources.LoadAll(imageFolderName, typeof(UnityEngine.Texture))));
            for (int it2 = 0; it2 < el2.Length; it2++)
            {
                object pic = el2.GetValue(it2);
                UnityEngine.Debug.Log("found");
                pictures.Add(pic);
            }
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
                UnityEngine.Debug.Log(RuntimeServices.op_Addition("timer==", timer));
                UnityEngine.Material m = ((UnityEngine.Component)(this)).renderer.material;
                {
                    object value4 = pictures[counter];
                    if (!(value4 is UnityEngine.Texture))
                        value4 = RuntimeServices.Coerce(value4, typeof(UnityEngine.Texture));
                    m.mainTexture = (UnityEngine.Texture)value4;
                }
            }
            counter++;
        }
        // Finishing needs both the frames to be used up and the sound to be stopped. An empty
        // folder meets the first condition at once, so playback ends as soon as the audio is
        // silent. With loop set, the film starts over instead of loading the game.
        if (counter >= pictures.length && !((UnityEngine.Component)(this)).audio.isPlaying)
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
