/*
 * Aims the shared game camera at a hit ball from a fixed side position. Reset picks that position
 * from the hit angle and restarts a delay. Update leaves the camera alone for 0.85 seconds, then
 * aims it each frame at the ball's X and Z at a fixed height of 20.
 */
using Microsoft.Xna.Framework;

namespace HomeRunDerby
{
    /// <summary>
    /// This class is used to view the ball as if the game were side scrolled.  It follows
    /// the ball's movement from left to right.
    /// </summary>
    public class SideHitViewer : IHitViewer
    {
        private Baseball ball;
        private Vector3 viewPosition;

        private float elapsedTime;

        public SideHitViewer(Baseball ball)
        {
            this.ball = ball;
        }

        public void Update(GameTime gameTime)
        {
            if (elapsedTime >= .85f)
            {
                Vector3 position = ball.Position;
                position.Y = 20;
                DerbyGame.Camera.TargetPosition = position;
                DerbyGame.Camera.ViewPosition = viewPosition;
            }
            else
                elapsedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        public void Reset(float rotation)
        {
            // Negative angles place the camera on the left at X = -35; zero and positive angles
            // place it on the right at +35. Angles within 15 of zero move it 20 further out and 5
            // higher, so a rotation of -10 gives (-55, 25, -40).
            if (rotation < 0)
            {
               viewPosition = new Vector3(-35, 20, -40);

               if (rotation > -15)
               {
                   viewPosition.X -= 20;
                   viewPosition.Y += 5;
               }
            }
            else
            {
                viewPosition = new Vector3(35, 20, -40);

                if (rotation < 15)
                {
                    viewPosition.X += 20;
                    viewPosition.Y += 5;
                }
            }
            elapsedTime = 0.0f;
        }
    }
}
