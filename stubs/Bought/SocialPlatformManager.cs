// Stand-in for the bought sign-in service: the player is never signed in anywhere.
using Common.Managers;

namespace Bought
{
    public class SocialPlatformManager : Manager
    {
        public override void Init()
        {
        }
    }
}
