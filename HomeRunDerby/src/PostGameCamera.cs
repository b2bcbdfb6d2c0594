/*
 * Circles the shared game camera around a player's position after the game, always looking at the
 * player from five units away at the same height. Reset picks a random starting angle and spin
 * direction, and Update must then run every frame. Every six seconds Update raises CanMoveOn,
 * reverses the spin and restarts its timer.
 */
using Microsoft.Xna.Framework;

namespace HomeRunDerby
{
    public class PostGameCamera
    {
        private float rotation;
        private float rotationSpeed;

        private Vector3 playerTarget;

        private float elapsedTime;

        private bool canMoveOn;
        public bool CanMoveOn { get { return canMoveOn; } } 
     
        public PostGameCamera()
        {
            playerTarget = Vector3.Zero;
        }

        public void Reset(Vector3 target)
        {
            playerTarget = target;
            rotation = MathHelper.ToRadians(-90.0f);

            // Next(1, 100) gives 1 to 99. On even values the camera starts at -90 + 50 = -40
            // degrees and turns at +12 degrees per second; on odd values it starts at +40 and
            // turns the other way.
            if (DerbyGame.Random.Next(1, 100) % 2 == 0)
            {
                rotation += MathHelper.ToRadians(50.0f);
                rotationSpeed = 12.0f;
            }
            else
            {
                rotation += MathHelper.ToRadians(130.0f);
                rotationSpeed = -12.0f;
            }
            elapsedTime = 0;
            canMoveOn = false;
        }

        public void Update(GameTime gameTime)
        {
            elapsedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The frame that crosses six seconds returns without moving the camera; the orbit then
            // continues in the opposite direction.
            if (elapsedTime > 6.0f)
            {
                canMoveOn = true;
                rotationSpeed *= -1.0f;
                elapsedTime = 0;
                return;
            }
            else
            {
                rotation += MathHelper.ToRadians((float)gameTime.ElapsedGameTime.TotalSeconds * rotationSpeed);
            }

            Vector3 position = playerTarget;
            DerbyGame.Camera.TargetPosition = position;
            // Moving the origin 5 units along Z and then rotating it about Y gives a point on a
            // circle of radius 5 around the player; at rotation 0 it sits 5 units along +Z.
            Matrix local = Matrix.CreateTranslation(0.0f, 0.0f, 5.0f);
            Matrix world = (local) * Matrix.CreateRotationY(rotation);
            Vector3 offset = Vector3.Transform(Vector3.Zero, world);
            position += offset;
            DerbyGame.Camera.ViewPosition = position;
        }
    }
}
