/*
 * Plain data pair of a message and its progress value.
 */
namespace LuaFramework
{
    public class ProgressInfo
    {
        public string msg;  //描述性文字
        public float progress;  //进度条
    }
}
