/*
 * Serializable holder for a list of LitJson game entries.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace LuaFramework
{
    [System.Serializable]
    public class GameInfo
    {
        public List<JsonData> games;
    }
}
