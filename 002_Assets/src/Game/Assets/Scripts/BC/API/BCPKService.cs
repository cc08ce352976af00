/*
 * Lazily created singleton of BCBaseService; its own SmartFox client appears only once Init runs.
 */
namespace Studio.BC
{
    public class BCPKService : BCBaseService
    {
        private static BCPKService _api;

        public static BCPKService Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new BCPKService();
                }

                return _api;
            }
        }
    }
}
