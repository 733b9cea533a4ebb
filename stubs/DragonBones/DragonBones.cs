// Stand-in for DragonBones' UnityArmatureComponent: no skeleton is drawn; its animation records
// what plays. A play with a finite count (times > 0) counts as completed at once, since nothing
// is animated; 0 or -1 loop.
namespace DragonBones
{
    public class Animation
    {
        public string lastAnimationName { get; private set; }
        public int playTimes { get; private set; }
        public float timeScale = 1;
        public bool isCompleted => playTimes > 0;

        public void Play(string animationName = null, int playTimes = -1)
        {
            lastAnimationName = animationName;
            this.playTimes = playTimes;
        }
    }

    public class UnityArmatureComponent : UnityEngine.MonoBehaviour
    {
        public Animation animation = new Animation();
    }
}
