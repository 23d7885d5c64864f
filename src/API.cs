/*
 * Fetches server time, daily login and app version data over HTTP as Unity coroutines, which
 * callers must start with StartCoroutine. Each method sends a WWW request and yields until it
 * completes. On error it waits five seconds and then passes null to the callback. On success it
 * parses the response text with SimpleJSON and passes the resulting node. A null callback is
 * allowed and is simply skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;


public class API : MonoBehaviour
{

    public static string GET_SERVER_TIME_API = "http://203.0.113.10/dev/MonsterClicker/API/ServerTime.php";
    public static string GET_DAILY_LOGIN_API = "http://203.0.113.10/dev/MonsterClicker/API/DailyLogin.php";
    public static string GET_CHECK_VERSION_API = "http://203.0.113.10/dev/MonsterClicker/API/CheckVersion.php";

    /// <summary>
    /// The callback receives the parsed node, or null when the request failed, so handlers must
    /// check for null before reading fields.
    /// </summary>
    public delegate void MyDelegate(JSONNode serverData);
    private MyDelegate cb;

    public static IEnumerator CheckAppVersion(MyDelegate callBack)
    {
        WWW www = new WWW(GET_CHECK_VERSION_API);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            // The callback is held back five seconds before it gets null.
            yield return new WaitForSeconds(5);
            
            if (callBack != null) {
                callBack(null);
            }
        }
        else
        {
            JSONNode N = JSON.Parse(www.text);

            if (callBack != null)
            {
                callBack(N);
            }
        }
    }

    public static IEnumerator GetServerTime(MyDelegate callBack)
    {
        WWW www = new WWW(GET_SERVER_TIME_API);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            yield return new WaitForSeconds(5);

            if (callBack != null)
            {
                callBack(null);
            }
        }
        else
        {
            JSONNode N = JSON.Parse(www.text);

            if (callBack != null)
            {
                callBack(N);
            }
        }
    }

    public static IEnumerator GetDailyLogin(MyDelegate callBack)
    {
        WWW www = new WWW(GET_DAILY_LOGIN_API);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            yield return new WaitForSeconds(5);

            if (callBack != null)
            {
                callBack(null);
            }
        }
        else
        {
            JSONNode N = JSON.Parse(www.text);

            if (callBack != null)
            {
                callBack(N);
            }
        }
    }
}
