#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace HomeRunDerby
{
    //Interface for hit viewer - provides transition of camera from batter to 
    //  ball flight
    public interface IHitViewer
    {
        /// <summary>
        /// Update the camera's position.
        /// </summary>
        /// <param name="gameTime"></param>
        void Update(GameTime gameTime);
        /// <summary>
        /// Set camera back to start and set angle view based on where
        /// the ball was hit.
        /// </summary>
        /// <param name="rotation"></param>
        void Reset(float rotation);
    }

    /// <summary>
    /// Contain the first person batter's view transition.  Transition starts
    /// at the current camera view and moves to the eyes of the batter
    /// looking in the direction the ball was hit.
    /// </summary>
    public class BatterHitViewer : IHitViewer
    {
        private Vector3 viewStart;
        private Vector3 viewEnd;
        private Vector3 targetStart;
        private Vector3 targetEnd;
        private float elapsed;
        private float transitionTime = 1.95f;
        private bool transitionComplete = false;

        public BatterHitViewer()
        {
        }


        /// <summary>
        /// Reset the camera back to beginning and use the angle
        /// the ball was hit at to map the new view.
        /// </summary>
        /// <param name="rotation"></param>
        public void Reset(float rotation)
        {
            elapsed = 0.0f;
            transitionComplete = false;
            viewStart = DerbyGame.Camera.ViewPosition;
            targetStart = DerbyGame.Camera.TargetPosition;
            viewEnd = DerbyGame.Stadium.HomePlatePosition;

            viewEnd.Y += 0.45f;
            viewEnd.Z += 2.25f;

            if (rotation > 35)
            {
                viewEnd.Z -= 2.25f;
                viewEnd.X += 2.25f;
            }
            else if (rotation > 20)
            {
                viewEnd.X += 2.25f;
            }

            Matrix rotMatrix = Matrix.CreateRotationY
                (MathHelper.ToRadians(rotation));
            Matrix translate = Matrix.CreateTranslation(0, 0, -150);

            targetEnd = viewStart +
                Vector3.Transform(Vector3.Zero, translate * rotMatrix);

            targetEnd.Y += 25;
        }

        /// <summary>
        /// Animate the camera's transition.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            if (transitionComplete == false)
            {
                elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (elapsed > transitionTime)
                {
                    transitionComplete = true;
                    DerbyGame.Camera.ViewPosition = viewEnd;
                    DerbyGame.Camera.TargetPosition = targetEnd;
                }
                else
                {
                    float amount = elapsed / transitionTime;
                    DerbyGame.Camera.ViewPosition = Vector3.SmoothStep(viewStart,
                        viewEnd, amount);
                    DerbyGame.Camera.TargetPosition =
                        Vector3.SmoothStep(targetStart, targetEnd, amount);
                }
            }
        }

    }

}
