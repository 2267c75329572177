using System.Collections;

/// <summary>
/// Builds its addresses from ModsUrl on each call, so a change to EVERTECH_MODS_URL is picked up by
/// the next request without a restart.
/// </summary>
public class ModCatalogLoader
{ // This class loads mods.json from web server.
    /// <summary>
    /// Read from the environment on every access, with the fixed address used only when the
    /// variable is unset.
    /// </summary>
    public static string ModsUrl => System.Environment.GetEnvironmentVariable("EVERTECH_MODS_URL") ?? "http://mods.example/mods";
    public static string CatalogUrl => ModsUrl + "/mods.json";
    /// <summary>
    /// Meant to be run through StartCoroutine. Exactly one callback runs on a normal finish:
    /// onError when the download reports an error, otherwise onLoaded.
    /// </summary>
    public static IEnumerator CreateCatalogLoad01(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        // Suspends the coroutine until the download has finished, so error and text are final when
        // checked below.
        yield return request;

        // Stops here after onError, so onLoaded is never reached for a failed download.
        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        // Malformed JSON throws here and ends the coroutine with neither callback run. A body of
        // the literal null hands onLoaded a null catalog.
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01. Each copy is separate, so a change to one does not reach
    /// the others.
    /// </summary>
    public static IEnumerator CreateCatalogLoad02(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// The id is used both as folder and file name and is not escaped. For "foo" this gives ModsUrl
    /// + "/foo/foo.zip". A null id concatenates as nothing, giving ModsUrl + "//.zip".
    /// </summary>
    public static string BuildModArchiveUrl(string modId)
    {
        return
        ModsUrl +
        "/" +
        modId +
        "/" +
        modId +
        "" +
        ".zip";
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static System.Collections.IEnumerator CreateCatalogLoad06(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad03(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }

    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad04(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad05(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad07(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad08(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad09(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad10(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad11(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad12(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad13(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad14(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad15(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
    /// <summary>
    /// Same flow as CreateCatalogLoad01.
    /// </summary>
    public static IEnumerator CreateCatalogLoad16(System.Action<ModsCatalog> onLoaded, System.Action<string> onError)
    { // This function executes coroutine with loading. Both arguments are callbacks for error and data
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        string json = request.text;
        ModsCatalog catalog = Newtonsoft.Json.JsonConvert.DeserializeObject<ModsCatalog>(json);

        onLoaded(catalog);
    }
}
