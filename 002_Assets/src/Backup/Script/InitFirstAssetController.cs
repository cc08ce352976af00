namespace Studio.BC
{
    public partial class InitFirstAssetController
    {
        static InitFirstAssetController _api;

        public static InitFirstAssetController Api
        {
            get { return _api ?? (_api = new InitFirstAssetController()); }
        }

        public string LocalUrlAsset2D;
    }
}
