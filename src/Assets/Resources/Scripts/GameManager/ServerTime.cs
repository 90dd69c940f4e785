/*
 * Holds no state or behaviour; GameManager creates one when entering the FBlogin load state.
 */
namespace Assets.Resources.Scripts.GameManager
{
    public class ServerTime
    {
        public ServerTime()
        {
        }
    }
}
