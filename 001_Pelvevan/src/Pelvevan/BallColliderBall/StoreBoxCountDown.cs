/*
 * Store countdown state whose status property gives AllowedVideoOpen.
 */
namespace Pelvevan.BallColliderBall
{
    public class StoreBoxCountDown : BoxCountDown
    {
        protected override BoxData.BoxCurrentStatusEnum boxCurrentStatusEnum => 
            BoxData.BoxCurrentStatusEnum.AllowedVideoOpen;
    }
}
