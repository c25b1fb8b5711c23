using UnityEngine;
namespace WeRec
{
    /// <summary>
    /// Callbacks for the recording lifecycle; after a stop, exactly one of onSuccessRecording or
    /// onFailedRecording follows onStopRecording.
    /// </summary>
    public interface WeRecRecordListener
    {
        /// <summary>
        /// 开始录制时的回调。
        /// </summary>
        void onStartRecording();

        /// <summary>
        /// 结束录制时的回调。
        /// </summary>
        void onStopRecording();
        /// <summary>
        /// 录制失败时的回调，停止录制后未生成视频时调用。
        /// </summary>
        void onFailedRecording();
        /// <summary>
        /// 录制成功后的回调，停止录制并成功生成视频后调用。
        /// </summary>
        void onSuccessRecording(string videoPath);
    }
}
