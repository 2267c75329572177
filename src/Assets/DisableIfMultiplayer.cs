/*
 * Each time this component is enabled while a BuildBattleManager instance is present, it
 * deactivates every GameObject in Targets; otherwise it leaves them untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisableIfMultiplayer : MonoBehaviour
{
   public List<GameObject> Targets = new List<GameObject>();

   private void OnEnable()
   {
      // Disable all objects if in BB lobby
      if (BuildBattleManager.Instance)
      {
         foreach (GameObject t in Targets)
         {
            t.SetActive(false);
         }
      }
   }
}
