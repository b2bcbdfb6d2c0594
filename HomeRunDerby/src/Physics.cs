/*
 * Advances a baseball by one frame with explicit Euler steps, shared through the static Instance.
 * ProcessBall sweeps the segment from the current position to where the current velocity would
 * carry the ball, and tests it against the targets and then the scoreboard. On a hit it adds an
 * impulse along the hit normal without moving the ball. Otherwise it moves the ball and either
 * bounces and slows it on the field or applies drag, gravity and the Magnus term. The kind of
 * contact is written into the Collision argument, and the return value says whether any contact
 * happened. ProcessBallFlight is the same flight step with no contact tests.
 */
using System;
using Microsoft.Xna.Framework;

namespace HomeRunDerby
{
    public class Physics
    {
        /// <summary>
        /// Singleton instance of the physics model.
        /// </summary>
        private static readonly Physics instance = new Physics();

        /// <summary>
        /// Returns the singleton instance, used to do any per-frame physics calculations.
        /// </summary>
        public static Physics Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Acceleration due to gravity. Can be modified to control how the ball moves.
        /// </summary>
        private Vector3 gravity = new Vector3(0, -0.5f, 0);

        /// <summary>
        /// Drag is this factor times the negated velocity, so it grows linearly with speed. At 0.3,
        /// a velocity of (20, 10, 0) gets a drag term of (-6, -3, 0).
        /// </summary>
        public float DragCoefficient = 0.3f;
        public float DensityOfAir = 1.29f;

        /// <summary>
        /// Processes the given ball and updates its position and velocity.
        /// </summary>
        /// <param name="ball">The Baseball object representation to update.</param>
        /// <param name="elapsedTime">The elapsed time in seconds.</param>
        /// <param name="collision">An object which is populated when the ball collides with another entity.</param>
        /// <returns>True if a collision has occured, otherwise false.</returns>
        public bool ProcessBall(Baseball ball, TimeSpan elapsedTime, TargetManager targetManager, Stadium stadium, Collision collision)
        {
            float seconds = (float)elapsedTime.TotalSeconds;
            // Check for collisions.
            // To do that, compute the distance the ball will move given its
            // previous position and velocity.
            Vector3 prev = ball.Position;
            // The position is advanced with the velocity from before this frame's update. For
            // example, velocity (20, 10, 0) over 0.016 s moves the ball by (0.32, 0.16, 0).
            Vector3 next = ball.Position + Vector3.Multiply(ball.Velocity, seconds);

            float rayDistance;
            Vector3 rayBottom;
            Vector3 rayTop;
            bool collidedThisFrame = false;

            // At most one contact is handled per frame. The scoreboard is tested only if no target
            // was hit, and the ground only if neither was. The target's type comes back through
            // collision.TargetType.
            if (targetManager.CollidesWithTarget(prev, next, out rayDistance, out rayBottom, out rayTop, out collision.TargetType))
            {
                // In both hit branches the position is not advanced this frame and only the
                // velocity changes. The next frame therefore sweeps again from the same point with
                // the new velocity.
                collidedThisFrame = true;
                collision.CollisionType = CollisionType.Target;
                float restitution = 0.45f;

                // The normal to the collision is the top of the ray as a unit vector.
                Vector3 normal = rayTop;
                normal.Normalize();

                // Let u1 = the ball's pre-velocity and u2 = the other vector's pre velocity.
                Vector3 u1 = ball.Velocity;
                                

                // Project u1 and u2 onto the normal to find out the components of the pre-velocities along that axis.
                float v1n = Vector3.Dot(u1, normal);


                // Coefficient of restitution: v2n-v1n = e(u1n-u2n)
                // Calculate v2n.
                float v2n = restitution * v1n;

                // v2n - v1n = e (u1n - u2n)
                // e(u1n - u2n) = v2n - v1n
                // (u1n - u2n) = (v2n - v1n)/e
                float vdiff = v2n - v1n;

                // Worked example: v1n = -10 gives v2n = -4.5 and vdiff = 5.5, which becomes 27.5
                // after dividing by 0.2. The Math.Abs below makes the push always point along
                // +normal, whatever the sign of v1n.
                vdiff /= .2f; //0.2f is the mass of the ball

                // Get the absolute value.
                vdiff = Math.Abs(vdiff);

                // Build the impulse vector in the direction of the normal.

                Vector3 impulse = Vector3.Multiply(normal, vdiff);

                // Allow some controll to the human by adding a vector to the ball.
                float appliedPower = 0.45f;

                // Only the normal component changes. Continuing the example, 27.5 times 0.45 adds
                // 12.375 along the normal, turning -10 into 2.375, and the tangential part is
                // kept.
                ball.Velocity.X += impulse.X * appliedPower;
                ball.Velocity.Y += impulse.Y * appliedPower;
                ball.Velocity.Z += impulse.Z * appliedPower;
            }
            else if (stadium.CollidesWithScoreBoard(prev, next, out rayDistance, out rayBottom, out rayTop))
            {
                // This branch differs from the target branch only in the reported collision type,
                // so a change to the bounce arithmetic has to be made in both.
                collidedThisFrame = true;
                collision.CollisionType = CollisionType.ScoreBoard;
                float restitution = 0.45f;
                // The normal to the collision is the top of the ray as a unit vector.
                Vector3 normal = rayTop;
                normal.Normalize();

                // Let u1 = the ball's pre-velocity and u2 = the other vector's pre velocity.
                Vector3 u1 = ball.Velocity;


                // Project u1 and u2 onto the normal to find out the components of the pre-velocities along that axis.
                float v1n = Vector3.Dot(u1, normal);


                // Coefficient of restitution: v2n-v1n = e(u1n-u2n)
                // Calculate v2n.
                float v2n = restitution * v1n;

                // v2n - v1n = e (u1n - u2n)
                // e(u1n - u2n) = v2n - v1n
                // (u1n - u2n) = (v2n - v1n)/e
                float vdiff = v2n - v1n;

                vdiff /= .2f; //0.2f is the mass of the ball

                // Get the absolute value.
                vdiff = Math.Abs(vdiff);

                // Build the impulse vector in the direction of the normal.

                Vector3 impulse = Vector3.Multiply(normal, vdiff);

                // Allow some controll to the human by adding a vector to the ball.
                float appliedPower = 0.45f;

                ball.Velocity.X += impulse.X * appliedPower;
                ball.Velocity.Y += impulse.Y * appliedPower;
                ball.Velocity.Z += impulse.Z * appliedPower;
            }
            else
            {
                // Move the ball.
                ball.Position = next;

                // Compute how far the ball is below the ground.
                float distanceBelowGround = ball.Position.Y - ball.Radius - DerbyGame.Stadium.FieldLevel;

                // Update physics. Compute the total acceleration impacting the object this frame.
                Vector3 totalDrag = GetDragForce(ball);               

                // Gravity is scaled by ball.Mass and then used directly as an acceleration, so the
                // ball's mass sets how fast it falls in this model.
                Vector3 totalGravity = GetGravityForce(ball);
               

                // Only the flight branch uses totalAcceleration. The ground branch updates the
                // velocity directly.
                Vector3 totalAcceleration = Vector3.Zero;

                // distanceBelowGround is the ball's bottom (Y minus Radius) measured against the
                // FieldLevel of DerbyGame.Stadium, not the stadium argument. For example, Y 1.1,
                // Radius 0.2 and FieldLevel 1 give -0.1, which takes this branch.
                if (distanceBelowGround < 0)
                {
                    // The ball has hit the ground.
                    // The restitution is the ratio of v1's normal factor that will be present in the returned vector.
                    // In other words, v1 = -restitution * v1n + v1t
                    // The difference between the magnitude of this vector and the magnitude of v1 is the force applied
                    // to the ball during the collision.
                    float restitution = -0.3f;
               
                    // The normal to the collision is the up vector.
                    Vector3 normal = new Vector3(0, 1, 0);

                    // Let u1 = the ball's pre-velocity and u2 = the other vector's pre velocity.
                    Vector3 u1 = ball.Velocity;

                    // Project u1 and u2 onto the normal to find out the components of the pre-velocities along that axis.
                    float v1n = Vector3.Dot(u1, normal);


                    // Coefficient of restitution: v2n-v1n = e(u1n-u2n)
                    // Calculate v2n.
                    float v2n = restitution * v1n;

                    // v2n - v1n = e (u1n - u2n)
                    // e(u1n - u2n) = v2n - v1n
                    // (u1n - u2n) = (v2n - v1n)/e
                    float vdiff = v2n - v1n;

                    // 0.2f is the mass of the ball.
                    vdiff /= .2f;

                    // Get the absolute value.
                    vdiff = Math.Abs(vdiff);

                    // Build the impulse vector in the direction of the normal.
                    
                    Vector3 impulse = Vector3.Multiply(normal, vdiff);

                    // Allow some controll to the human by adding a vector to the ball.
                    float appliedPower = 0.18f;

                    // Ground bounce example: falling with v1n = -10, restitution -0.3 gives v2n =
                    // 3 and vdiff = 13, which becomes 65 after dividing by 0.2. Then 65 times 0.18
                    // = 11.7 is added upward, so the Y velocity becomes 1.7. Because of the
                    // absolute value, the push is always upward, even for a ball already rising.
                    ball.Velocity.X += impulse.X * appliedPower;
                    ball.Velocity.Y += impulse.Y * appliedPower;
                    ball.Velocity.Z += impulse.Z * appliedPower;
                    
                    // Now we have to ensure that the ball isn't under the ground.
                    ball.Position.Y = DerbyGame.Stadium.FieldLevel + ball.Radius + .1f;

                    // Project gravity onto the ground and add it to the ball's velocity.
                    totalGravity.X = -1 * totalGravity.Y * normal.X;
                    totalGravity.Z = -1 * totalGravity.Y * normal.Z;
                    totalGravity.Y = totalGravity.Y * normal.Y;
                    // With the normal fixed at (0, 1, 0), the projection above sets X and Z to
                    // zero and keeps Y. So this scales plain gravity by seconds and adds it to the
                    // velocity.
                    Vector3.Multiply(ref totalGravity, seconds, out totalGravity);
                    Vector3.Add(ref ball.Velocity, ref totalGravity, out ball.Velocity);

                    // Now that we've had the ball hit the ground, we have to compute the resulting friction to eventually
                    // stop the ball.

                    // Get - velocity as a unit vector.
                    Vector3 unitVelocity = Vector3.Normalize(ball.Velocity);
                    Vector3 oppositeVelocity = Vector3.Zero;
                    Vector3.Multiply(ref unitVelocity, -1, out oppositeVelocity);
                    Vector3 friction;
                    // Friction is a vector opposite the velocity whose length is 95 times seconds.
                    // For example, velocity (6, 0, 8) at 1/60 s gives about (-0.95, 0, -1.27).
                    float frictionCoefficient = 95;
                    Vector3.Multiply(ref oppositeVelocity, frictionCoefficient, out friction);

                    // Each axis below is reduced by its friction component, or set to zero when
                    // that component is at least as large. Friction therefore stops the ball on
                    // that axis instead of reversing it.
                    Vector3.Multiply(ref friction, seconds, out friction);

                    // Add this force to the ball's velocity.
                    if (Math.Abs(ball.Velocity.X) > Math.Abs(friction.X))
                        ball.Velocity.X += friction.X;
                    else
                        ball.Velocity.X = 0;

                    if (Math.Abs(ball.Velocity.Z) > Math.Abs(friction.Z))
                        ball.Velocity.Z += friction.Z;
                    else
                        ball.Velocity.Z = 0;

                    if (Math.Abs(ball.Velocity.Y) > Math.Abs(friction.Y))
                        ball.Velocity.Y += friction.Y;
                    else
                        ball.Velocity.Y = 0;                    
    

                    // Reported on every frame in which the ball's bottom is found below field
                    // level.
                    collidedThisFrame = true;
                    collision.CollisionType = CollisionType.Ground;
                    ball.MagnusSpin = 0f;
                }
                else // The ball is in flight. Add the effects of gravity, drag, and magnus.                
                {
                    // Compute the magnus force and add it to the force vectors.
                    Vector3 magnus = GetMagnusForce(ball);
                    

                    // Flight step: drag, gravity and the Magnus term (always zero from
                    // GetMagnusForce) are summed and multiplied by seconds to give this frame's
                    // change in velocity.
                    totalAcceleration = Vector3.Add(Vector3.Add(totalDrag, totalGravity), magnus);
                    // a = v/t
                    // t = v/a
                    totalAcceleration = Vector3.Multiply(totalAcceleration, seconds);
                    ball.Velocity = Vector3.Add(ball.Velocity, totalAcceleration);
                }
            }
            // False only when the ball spent the frame in free flight.
            return collidedThisFrame;
        }

        /// <summary>
        /// Perform basic physics on the ball to simulate its flight and position.
        /// </summary>       
        public void ProcessBallFlight(Baseball ball, TimeSpan elapsedTime)
        {
            // No target, scoreboard or ground test is made here, so nothing stops the ball from
            // passing below the field.
            float seconds = (float)elapsedTime.TotalSeconds;
            
            // We didn't hit a vertical plane or the ground, update a
            // and v.

            // Move the ball.            
            ball.Position = ball.Position + Vector3.Multiply(ball.Velocity, seconds);

            Vector3 totalDrag = GetDragForce(ball);

            Vector3 totalGravity = GetGravityForce(ball);

            Vector3 totalAcceleration = Vector3.Zero;

            {
                // Compute the magnus force and add it to the force vectors.
                Vector3 magnus = GetMagnusForce(ball);
                
                // Same as the flight branch of ProcessBall: the position moves first with the old
                // velocity, then the velocity changes by drag, gravity and the zero Magnus term
                // over seconds.
                totalAcceleration = Vector3.Add(Vector3.Add(totalDrag, totalGravity), magnus);
                // a = v/t
                // t = v/a
                totalAcceleration = Vector3.Multiply(totalAcceleration, seconds);
                ball.Velocity = Vector3.Add(ball.Velocity, totalAcceleration);
            }
        }

        /// <summary>
        /// Returns a vector representing the drag force impinging on the ball.
        /// </summary>        
        private Vector3 GetDragForce(Baseball ball)
        {
            return Vector3.Multiply(ball.Velocity,-1* DragCoefficient);
        }
        /// <summary>
        /// Instances made with this constructor have their own gravity and coefficients, separate
        /// from those of Instance.
        /// </summary>
        public Physics()
        {
        }

        /// <summary>
        /// Returns a vector representing the gravitational effect on the ball.
        /// </summary>        
        private Vector3 GetGravityForce(Baseball ball)
        {
            // Example: gravity (0, -0.5, 0) with Mass 2 gives (0, -1, 0).
            return Vector3.Multiply(gravity, ball.Mass);
        }

        /// <summary>
        /// Returns a vector representing the magnus force on the ball.
        /// </summary>        
        private Vector3 GetMagnusForce(Baseball ball)
        {
            // Not generating enough magnus force at this time to affect things properly.
            return Vector3.Zero;
        }
    }
}
