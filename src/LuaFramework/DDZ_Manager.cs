/*
 * Keeps a shared list of selected cards, joins their card codes into one string and moves them
 * back down when cleared. The list is static, so the lazily created single instance and all other
 * callers share the same cards.
 */
using System.Collections.Generic;
using UnityEngine;


namespace LuaFramework
{
    /// <summary>
    /// 管理单例类
    /// </summary>
    public class DDZ_Manager
    {
        private static DDZ_Manager instance = null;

        public static List<DDZ_Card> upList = new List<DDZ_Card>();


        public static DDZ_Manager Instance
        {
            get
            {
                if(instance==null)
                {
                    instance = new DDZ_Manager();
                }
                return instance;
            }
        }

        private string data;
        public string GetPokerList()
        {
            if (upList.Count <= 0)
            {
                return null;
            }

            data = null;
            for (int i = 0; i < upList.Count; i++)
            {
                // The card's name needs at least three '_'-separated parts; the third is the card.
                string[] parts = upList[i].name.Split('_');

                string card = parts[2];

                // Each code is prepended, so the string is in reverse order with a trailing '_':
                // codes 'a' then 'b' give 'b_a_'.
                data = card + "_" + data;
            }

            return data;
        }
       
        
        public void ClearPoker()
        {
            if (upList.Count > 0)
            {
                for(int i=0;i< upList.Count; i++)
                {
                    upList[i].transform.localPosition = upList[i].transform.localPosition - new Vector3(0, 20, 0);
                }
                upList.Clear();
            }
        }
    }
}
