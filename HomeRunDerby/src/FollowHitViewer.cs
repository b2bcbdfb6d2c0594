/*
 * Follows a hit ball with the shared game camera. Reset remembers where the camera starts. Each
 * Update aims the camera at the ball and moves it towards a point behind and above the ball,
 * along the ball's flight on the ground, so the view chases the ball out into the stadium.
 */
using Microsoft.Xna.Framework;

namespace HomeRunDerby
{
    /// <summary>
    /// This class is used to view the ball from behind as it flies, following its movement.
    /// </summary>
    public class FollowHitViewer : IHitViewer
    {
        /// <summary>
        /// How far behind and above the ball the camera rides.
        /// </summary>
        private const float FollowDistance = 18.0f;
        private const float FollowHeight = 5.0f;

        /// <summary>
        /// Share of the way to its chase point the camera moves each second; lower is lazier.
        /// </summary>
        private const float FollowRate = 4.0f;

        private Baseball ball;
        private Vector3 viewPosition;
        private Vector3 flightDirection;

        public FollowHitViewer(Baseball ball)
        {
            this.ball = ball;
        }

        public void Update(GameTime gameTime)
        {
            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The chase point trails the ball along its direction over the ground. The direction
            // is kept from the last frame the ball was moving, so it holds once the ball stops.
            Vector3 direction = ball.Velocity;
            direction.Y = 0;
            if (direction.LengthSquared() > 0.01f)
                flightDirection = Vector3.Normalize(direction);

            Vector3 chasePosition = ball.Position - flightDirection * FollowDistance;
            chasePosition.Y = ball.Position.Y + FollowHeight;
            if (chasePosition.Y < DerbyGame.Stadium.FieldLevel + 1.0f)
                chasePosition.Y = DerbyGame.Stadium.FieldLevel + 1.0f;

            viewPosition = Vector3.Lerp(viewPosition, chasePosition,
                MathHelper.Clamp(FollowRate * seconds, 0.0f, 1.0f));

            DerbyGame.Camera.ViewPosition = viewPosition;
            DerbyGame.Camera.TargetPosition = ball.Position;
        }

        public void Reset(float rotation)
        {
            // The ball leaves at rotation degrees about Y from straight out to centre field.
            Matrix rotationMatrix = Matrix.CreateRotationY(MathHelper.ToRadians(rotation));
            flightDirection = Vector3.Transform(new Vector3(0, 0, -1), rotationMatrix);
            viewPosition = DerbyGame.Camera.ViewPosition;
        }
    }
}
