/*
 * Bridges Unity code to static methods of one Android Java class and, for dialogs and shares,
 * routes the asynchronous answers back to C# callbacks. Each request that expects an answer stores
 * its callback in a static Hashtable under an increasing integer id and passes that id to Java.
 * The matching did* method later receives a JSON message carrying the id and invokes that
 * callback. Start runs once on the surviving instance: it forwards configured ids and starts
 * loading a settings JSON. ReviewAlertEnable and ShowReviewAlertWhenSettingEnable rely on that
 * load having finished, which settingJsonAlready signals.
 */
using UnityEngine;
using System.Collections;
using OneSignalPush.MiniJSON;
using System;
using System.Collections.Generic;

public class OsAdapter : SingletonMonoBehaviour<OsAdapter> {
    /// <summary>
    /// Every CallFunction call targets static methods of this Java class.
    /// </summary>
    private static string JAVA_CLASS_NAME = "jp.co.spaghetti.unity.UnityAdapter";

    // 広告IDのURLへの結合に必要
    public string aplinkId;

    public string iOSBuildVersion;
    public string AndroidBuildVersion;
    public string AndroidBuildVersionCode;

    public string gaiTrackId;

    public bool installAlertEnable;
    public bool rankingAndArchievementEnable;

    public bool SettingJsonEnable;

    bool isInitialized;

    // ---- Java側のメソッドコール簡易化メソッド ----
    public static void CallFunction(string functionName, object[] args) {
        // The editor has no Android Java runtime, so every bridge call returns without effect
        // there. Callers that need an answer in the editor supply it themselves, as
        // showSelectDialog and twitterShare do.
        if (Application.isEditor) {
            return;
        }

        // A new class handle is created for each call, and using releases it right after the
        // single static call.
        using(AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS_NAME)) {
            jc.CallStatic(functionName, args);
        }
    }

    public static void showInstallAlertWithUrl(string urlString) {
        object[] args = {urlString};
        CallFunction("showInstallAlertWithUrl", args);
    }

    public static void setAplinkId (String aplinkId) {
        object[] args = {
            aplinkId
        };
        CallFunction("setAplinkId", args);
    }

    public static void showGoodAd() {
        object[] args = {};
        CallFunction("showGoodAd", args);
    }

    /// <summary>
    /// This no-argument overload calls the same Java method with an empty argument list.
    /// showInstallAlertWithUrlDelayed uses it.
    /// </summary>
    public static void showInstallAlertWithUrl() {
        object[] args = {};
        CallFunction("showInstallAlertWithUrl", args);
    }

    public delegate void ReviewComplation(bool isSuccess);
    /// <summary>
    /// Maps each request id (boxed int) to its callback. The counter only grows, so every request
    /// gets a fresh key and Hashtable.Add never meets a duplicate.
    /// </summary>
    private static Hashtable reviewComplationHash = new Hashtable();
    private static int reviewComplationNum = 0;

    public static void showReviewAlert(string title, string message, string yesButton, string noButton, string noTodayButton,
                                       ReviewComplation complation
                                       ) {
        // The callback is registered under the current counter value before Java is called, and
        // the counter is raised only afterwards, so the id sent matches the stored key. For
        // example, the first call stores and sends 0, and the counter becomes 1.
        reviewComplationHash.Add(reviewComplationNum, complation);

        object[] args = {
            reviewComplationNum,
            title,
            message,
            yesButton,
            noButton,
            noTodayButton
        };
        CallFunction("showReviewAlert", args);

        ++reviewComplationNum;
    }

    public void didReview(string message) {
        // MiniJSON yields integers as long. The id must be cast back to int because the Hashtable
        // keys are boxed ints, and a boxed long never equals a boxed int key.
        var json = (Json.Deserialize(message) as IDictionary<string, System.Object>);
        long complationId = (long)json["complationId"];
        bool isSuccess = (bool)json["isSuccess"];
        
        // An unknown id makes the indexer return null, and invoking it throws
        // NullReferenceException.
        var complation = (ReviewComplation)reviewComplationHash[(int)complationId];
        complation(isSuccess);
    }


    public enum SnsType {
        None = 0,
        Facebook,
        Twitter,
        LINE,
    }
    public delegate void SnsShareComplation(SnsType snsType, bool isSuccess);
    private static Hashtable snsShareComplationHash = new Hashtable();
    private static int snsShareComplationNum = 0;

    public static void snsShare(string title, string message, SnsShareComplation complation
                                ) {
        snsShareComplationHash.Add(snsShareComplationNum, complation);
        
        object[] args = {
            snsShareComplationNum,
            title,
            message
        };
        CallFunction("snsShare", args);
        
        ++snsShareComplationNum;
    }

    public void didSnsShare(string message) {
        var json = (Json.Deserialize(message) as IDictionary<string, System.Object>);
        long complationId = (long)json["complationId"];
        long snsType = (long)json["snsType"];
        bool isSuccess = (bool)json["isSuccess"];

        SnsType setSnsType = SnsType.None;
        // Maps the numeric type to the enum; any value outside 0 to 3 keeps None. For example, 2
        // gives Twitter.
        switch (snsType) {
        case 0:
            setSnsType = SnsType.None;
            break;
        case 1:
            setSnsType = SnsType.Facebook;
            break;
        case 2:
            setSnsType = SnsType.Twitter;
            break;
        case 3:
            setSnsType = SnsType.LINE;
            break;
        }
        
        var complation = (SnsShareComplation)snsShareComplationHash[(int)complationId];
        complation(setSnsType, isSuccess);
    }

    public delegate void TwitterShareComplation(bool isSuccess);
    
    /// <summary>
    /// Makes no native call. The callback runs synchronously, with false in the editor and true on
    /// a device.
    /// </summary>
    public static void twitterShare(string shareMessage, string imagePath, TwitterShareComplation complation) {
        if (Application.isEditor) {
            complation(false);
            return;
        }
        complation(true);
    }
    
    public delegate void SelectComplation(bool isYes);
    private static Hashtable selectComplationHash = new Hashtable();
    private static int selectComplationNum = 0;

    public static void showSelectDialog(string title, string message, string yesButton, string noButton,
                                        SelectComplation complation, bool editorDefault = true
                                        ) {
        selectComplationHash.Add(selectComplationNum, complation);

        object[] args = {
            selectComplationNum,
            title,
            message,
            yesButton,
            noButton
        };
        CallFunction("showSelectDialog", args);
        
        ++selectComplationNum;
        
        // CallFunction did nothing in the editor, so the callback runs at once with editorDefault,
        // which is true unless the caller passes otherwise. The id is still registered.
        if (Application.isEditor) {
            complation(editorDefault);
        }
    }
    
    public void didSelectDialog(string message) {
        var json = (Json.Deserialize(message) as IDictionary<string, System.Object>);
        long complationId = (long)json["complationId"];
        bool isYes = (bool)json["isYes"];
        
        var complation = (SelectComplation)selectComplationHash[(int)complationId];
        complation(isYes);
    }

    public delegate void ShareWithAnyServiceComplation(bool isSuccess);

    private static Hashtable shareWithAnyServiceComplationHash = new Hashtable();
    private static int shareWithAnyServiceComplationNum = 0;

    public static void shareWithAnyService(string url, string imagePath,
                                           ShareWithAnyServiceComplation complation) {
        shareWithAnyServiceComplationHash.Add(shareWithAnyServiceComplationNum, complation);
        
        // Unlike the other bridges, the id is the last argument here, and the Java side reads
        // these arguments by position.
        object[] args = {
            url,
            imagePath,
            shareWithAnyServiceComplationNum
        };
        CallFunction("shareWithAnyService", args);
        
        ++ shareWithAnyServiceComplationNum;
    }

    public void didShareAnyService(string message) {
        var json = (Json.Deserialize(message) as IDictionary<string, System.Object>);
        long complationId = (long)json["complationId"];
        bool isSuccess = (bool)json["isSuccess"];
        
        var complation = (ShareWithAnyServiceComplation)shareWithAnyServiceComplationHash[(int)complationId];
        complation(isSuccess);
    }

    public static void startGoogleAnalytics(String trackId) {
        object[] args = {
            trackId,
        };
        CallFunction("startGoogleAnalytics", args);
    }

    public static void analyticsPageView(String pageName) {
        object[] args = {
            pageName,
        };
        CallFunction("analyticsPageView", args);
    }
    
    /// <summary>
    /// value is passed boxed as an int.
    /// </summary>
    public static void analyticsEvent(String category,String action,String label, int value) {
        object[] args = {
            category,
            action,
            label,
            value,
        };
        CallFunction("analyticsEvent", args);
    }
    
    public static void openUrl(string urlString) {
        object[] args = {urlString};
        CallFunction("openUrl", args);
    }

    public static void setAppBankTallariaAppId(string appBankTallariaAppId) {
        object[] args = {appBankTallariaAppId};
        CallFunction("setAppBankTallariaAppId", args);
    }

    // EditorからもビルドNoを取得したい ので ここに記述 する
    public static string BuildVersion { get {
            return ConstStringSettings.BuildVersion;
        }
    }

    void Start () {
        // Guards the setup so it runs at most once per instance.
        if (isInitialized) {
            return;
        }
        isInitialized = true;
        // The count includes this object, so two or more means another OsAdapter already exists
        // and this one removes itself.
        if (FindObjectsOfType<OsAdapter>().Length >= 2) {
            Destroy(gameObject);
            return;
        }
        // Keeps the surviving adapter alive across scene loads.
        DontDestroyOnLoad(gameObject);
        
        // An empty id skips the native call.
        if (aplinkId.Length > 0) {
            setAplinkId(aplinkId);
        }

        if (gaiTrackId.Length > 0) {
            startGoogleAnalytics(gaiTrackId);
        }
        
        // This coroutine is always started; when SettingJsonEnable is off it only marks the
        // settings as ready.
        StartCoroutine(startLoadSettingJson());
        
        if (installAlertEnable) {
            // The string overload of StartCoroutine needs this name to match the method name
            // exactly.
            StartCoroutine("showInstallAlertWithUrlDelayed");
        }
    }

    IEnumerator showInstallAlertWithUrlDelayed() {
        // Waits three seconds after Start before asking Java to show the install alert.
        yield return new WaitForSeconds(3.0f);

        showInstallAlertWithUrl();
    }

    /// <summary>
    /// settingJson stays null when loading is disabled, fails or yields no dictionary.
    /// settingJsonAlready becomes true once the attempt ends, whatever the outcome.
    /// </summary>
    Dictionary<string, object> settingJson = null;
    bool settingJsonAlready = false;
    IEnumerator startLoadSettingJson() {
        if (!SettingJsonEnable) {
            settingJsonAlready = true;
            yield break;
        }
        
        // The settings file name is built from aplinkId.
        var www = new WWW(string.Format("http://config.example/appconf/{0}.json", aplinkId));
        // Polls once per frame until the download finishes or reports an error.
        while (!www.isDone && www.error == null) {
            yield return new WaitForEndOfFrame();
        }
        
        if (www.error != null) {
            Debug.LogError("SettingJson WWW error :" + www.error);
        } else {
            var json = Json.Deserialize(www.text) as Dictionary<string, object>;
            if (json != null) {
                settingJson = json;
            } else {
                Debug.LogError("SettingJson Json wrong");
            }
        }
        // The ready flag is set after every branch, so waiters also stop waiting after an error or
        // bad JSON.
        www.Dispose();
        
        settingJsonAlready = true;
    }

    /// <summary>
    /// Yields frame by frame until the settings attempt has ended. Callers yield on it through
    /// StartCoroutine.
    /// </summary>
    IEnumerator WaitSettingJsonAlready() {
        while (!settingJsonAlready) {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Returns false until loading has ended or when it produced nothing. Otherwise it reads
    /// settingJson["ad"]["ios"][BuildVersion]["review"] and returns true when that value is
    /// non-zero, as in {"ad":{"ios":{"&lt;build&gt;":{"review":1}}}}. A missing "ad" or "ios" key
    /// makes the dictionary indexer throw. A missing build key returns false.
    /// </summary>
    public bool ReviewAlertEnable {
        get {
            if (!settingJsonAlready) {
                return false;
            }
            if (settingJson == null) {
                return false;
            }
            var ad = settingJson["ad"] as Dictionary<string, object>;
            var ios = ad["ios"] as Dictionary<string, object>;
            if (!ios.ContainsKey(BuildVersion)) {
                return false;
            }
            
            var iosBuild = ios[BuildVersion] as Dictionary<string, object>;
            return (long)iosBuild["review"] != 0;
        }
    }
    /// <summary>
    /// The caller must run this as a coroutine. It waits for the settings on the singleton
    /// instance. When the review alert is disabled, it returns without showing it, and complation
    /// is never called.
    /// </summary>
    public static IEnumerator ShowReviewAlertWhenSettingEnable(string title, string message, string yesButton, string noButton, string noTodayButton,
                                                        ReviewComplation complation) {
        yield return SingletonMonoBehaviour<OsAdapter>.Instance
            .StartCoroutine(SingletonMonoBehaviour<OsAdapter>.Instance.WaitSettingJsonAlready());
        
        if (!SingletonMonoBehaviour<OsAdapter>.Instance.ReviewAlertEnable) {
            yield break;
        }
        
        showReviewAlert(title, message, yesButton, noButton, noTodayButton, complation);
    }
    
    public int CreateConstStringSettingsFileDummy;
    void Update () {

    }
}
