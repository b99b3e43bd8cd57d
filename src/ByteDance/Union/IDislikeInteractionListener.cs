namespace ByteDance.Union
{
    /// <summary>
    /// AlertDialog的按钮回调, 选择不喜欢的原因

    /// </summary>
    public interface IDislikeInteractionListener
    {
        /// <summary>
        ///  选择了不喜欢的原因

        /// </summary>
        /// <param name="position"> [AlertDialog]选中的原因索引 </param>
        /// <param name="value"> [AlertDialog]被选中的原因 </param>
        /// <param name="enforce"> [AlertDialog]强制关闭视频广告 </param>
        void OnSelected(int position, string value, bool enforce);

        /// <summary>
        /// 取消不喜欢原因的选择

        /// </summary>
        void OnCancel();

        /// <summary>
        /// AlertDialog显示回调
        /// </summary>
        void OnShow();
    }
}
