using System;

namespace Studio.BC
{
    public partial class BCPKController
    {
        public static BCPKController Api;

        public BCCentralView CentralView { get; set; }
        public int PKID;
        public BCPKData CurrentPKData;

        public void ShowPKButton()
        {
            throw new NotImplementedException();
        }
    }
}
