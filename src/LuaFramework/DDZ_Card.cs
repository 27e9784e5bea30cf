/*
 * Handles one card in a hand, which the player raises or lowers either by clicking it or by
 * dragging across cards with the left mouse button held. While the button is held, each card the
 * pointer enters joins the shared DDZ_Manager.upList once and shows its mask. When the button is
 * up, the Update of whichever card runs first hides every listed mask, toggles each listed card
 * and clears the list, so the other cards then find it empty. A click toggles only the clicked
 * card.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace LuaFramework
{
    public class DDZ_Card : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler,IPointerClickHandler
    {
        public Transform poker; // 牌 - 用于控制上下  
        public Transform mask;  // 蒙版 - 处理UI射线检测

        AudioSource au;   // 点击声
        bool isEnter,isClick;   // 进入屏幕--是否点中

        private DDZ_CardState state;    // 牌的状态 0:不可选中 1:已选中   
        /// <summary>
        /// Setting a different value does not store it but calls ChangeState, which flips between
        /// the two states; with only two values, one flip reaches the requested one. For example,
        /// from stop, setting click raises the card and stores click.
        /// </summary>
        public DDZ_CardState State
        {
            get { return state; }
            set { if (value != state) ChangeState(); }
        }

        void Start()
        {
            // Only cards under a parent named point_3 get a click sound; elsewhere au stays null
            // and ChangeState plays nothing.
            if (transform.parent.name == "point_3")
            {
                au = transform.parent.Find("audio1").GetComponent<AudioSource>();
            }
        }

        void Update () {
            if (Input.GetMouseButton(0) && isEnter)
            {
                if (!DDZ_Manager.upList.Contains(this))
                {
                    DDZ_Manager.upList.Add(this);
                    mask.gameObject.SetActive(true);
                }
            }
            else if(!Input.GetMouseButton(0))
            {
                // Clearing isEnter on release means a pointer still resting over the card does not
                // select it when the button is next held, until the pointer enters again.
                isEnter = false;
                if (DDZ_Manager.upList.Count > 0)
                {
                    for (int i = 0; i < DDZ_Manager.upList.Count; i++)
                    {
                        if (DDZ_Manager.upList[i].mask.gameObject != null)
                        {
                            DDZ_Manager.upList[i].mask.gameObject.SetActive(false);
                            DDZ_Manager.upList[i].ChangeState();
                        }
                    }
                    DDZ_Manager.upList.Clear();
                }
            }

            // Each frame the state is re-read from this object's own local y: exactly 0 means
            // stop, and any other value means click.
            if (transform.localPosition.y == 0)
            {
                state = DDZ_CardState.stop;
            }
            else
            {
                state = DDZ_CardState.click;
            }                   
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            isEnter = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isEnter = false;           
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Pending drag cards get their masks hidden and are dropped from the list without
            // being toggled, so only this card changes.
            if (DDZ_Manager.upList.Count > 0)
            {
                for (int i = 0; i < DDZ_Manager.upList.Count; i++)
                {
                    DDZ_Manager.upList[i].mask.gameObject.SetActive(false);
                }
                DDZ_Manager.upList.Clear();
            }
            ChangeState();
        }

        public void ChangeState()
        {
            if (au != null) au.Play();
            if (state == DDZ_CardState.stop)
            {
                // Raises the poker transform to local y 20, or lowers it back to 0 below, keeping
                // x and z.
                poker.transform.localPosition = new Vector3(poker.transform.localPosition.x ,20, poker.transform.localPosition.z);
                state = DDZ_CardState.click;
            }
            else if (state == DDZ_CardState.click)
            {
                poker.transform.localPosition = new Vector3(poker.transform.localPosition.x, 0, poker.transform.localPosition.z);
                state = DDZ_CardState.stop;
            }
        }

        public enum DDZ_CardState
        {
            stop,  // 盒牌
            click, // 在手上
        }
    }
}
