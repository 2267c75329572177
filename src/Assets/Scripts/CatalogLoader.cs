/*
 * A coroutine that fetches the catalog and passes it to onLoaded, parsed from JSON by
 * Newtonsoft.Json, or passes the request's error text to onError. It runs only while something
 * iterates it, such as StartCoroutine.
 */
using System.Collections;

public class CatalogLoader
{ // Loads the shared levels' catalog.json; its address is the setting SHARED_LEVELS_CATALOG_URL
    public static string CatalogUrl = System.Environment.GetEnvironmentVariable("SHARED_LEVELS_CATALOG_URL") ?? "http://levels.example/levels/catalog.json";

    public IEnumerator LoadCatalog22(System.Action<Catalog> onLoaded, System.Action<string> onError)
    {
        UnityEngine.WWW request = new UnityEngine.WWW(CatalogUrl);

        // Yielding the WWW suspends the coroutine until the download ends, so error and text are
        // read only once it has finished.
        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            onError(request.error);
            yield break;
        }

        onLoaded(Newtonsoft.Json.JsonConvert.DeserializeObject<Catalog>(request.text));
    }
}
