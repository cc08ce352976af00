using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class DownloadStatusView : MonoBehaviour
    {
        public void SetDownloadStatus(string status)
        {
            throw new NotImplementedException();
        }

        public void SetDownloadProgress(float progress)
        {
            throw new NotImplementedException();
        }

        public void SetErrorStatus(string error, bool isClear = false)
        {
            throw new NotImplementedException();
        }

        public void SetSpeedDownload(float speed)
        {
            throw new NotImplementedException();
        }

        public void SetExtractStatus(string status)
        {
            throw new NotImplementedException();
        }
    }
}
