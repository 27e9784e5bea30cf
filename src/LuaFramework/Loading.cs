/*
 * Runs a loading screen. Awake finds the progress slider and message text under fixed child names
 * and hides the percentage label. The extraction-progress, download-progress and error methods
 * then rewrite the message in Chinese.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LuaFramework
{
    public class Loading : MonoBehaviour
    {
        private Slider slider;
        private Text msg;
        private void Awake()
        {
            // Each field is looked up only while it is still null; if a named child is missing,
            // Find returns null and the GetComponent call throws.
            if (null == slider)
                slider = transform.Find("bg_bar").GetComponent<Slider>();
            if (null == msg)
                msg = transform.Find("txt_msg").GetComponent<Text>();
            transform.Find("txt_percent").gameObject.SetActive(false);
        }
        /// <summary>
        /// progress is a 0..1 fraction that feeds the slider directly. The text shows it as a percentage
        /// with two decimals, so 0.4567 becomes "45.67".
        /// </summary>
        private void UpdateProgess(float progress)
        {
            var percent = progress * 100;
            slider.value = progress;
            string progessStr = percent.ToString("f2");
            msg.gameObject.GetComponent<Text>().text = "正在解压文件,当前进度为" + progessStr + "%.....";
        }

        private void DownloadProgess(float progress)
        {
            // Maps progress from 0..1 in the same way as UpdateProgess; only the message wording
            // differs, naming file updating instead of extraction.
            var percent = progress * 100;
            slider.value = progress;
            string progessStr = percent.ToString("f2");
            msg.gameObject.GetComponent<Text>().text = "正在更新文件,当前进度为" + progessStr + "%.....";
        }
        private void ShowError(int type)
        {
            string message = string.Empty;
            // A type of 1 reports a failed update; every other value, including 0, reports a
            // failed extraction.
            if (type==1)
            {
                message = "更新文件失败,请重启游戏重试！";
            }
            else
            {
                message = "解压文件失败,请重启游戏重试！";
            }
            msg.gameObject.GetComponent<Text>().text = message;
        }
    }
}
