/*
 * Replaces the placeholder cube with a model that the manager builds from this block's UUID, then
 * takes the mod's name and runs its Lua script if one exists.
 */
using UnityEngine;

public class SimpleModBlock : MonoBehaviour
{
    public string UUID = "825e03b6-7c87-4d81-a989-2a89c9de4e59";
    public string ModName = "testmod";
    public GameObject PlaceHolderCube; 
    public Material standardMaterial;

    public void Init()
    {
        GameObject model = ModBlocksManager.Instance.InstantiateModel(UUID);

        // If no model comes back, nothing changes and the placeholder stays visible.
        if (model != null)
        {
            PlaceHolderCube.SetActive(false);
            model.SetActive(true);
            model.transform.parent = this.transform;
            // Set after parenting, so the model sits at this block's origin.
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;

            SimpleBlockModJson simpleBlockMod = ModBlocksManager.Instance.GetSimpleBlockModJson(UUID);
            ModName = simpleBlockMod.name;

            // A script holder is added only when the mod defines a non-empty script.
            if (!string.IsNullOrEmpty(simpleBlockMod.script))
            {
                var luaScriptHolder = this.gameObject.AddComponent<LuaScriptHolder>();
                var modInfoJson = ModBlocksManager.Instance.ModInfos[UUID];
                luaScriptHolder.LoadScript(simpleBlockMod.script, modInfoJson);
            }
        }
    }
}
