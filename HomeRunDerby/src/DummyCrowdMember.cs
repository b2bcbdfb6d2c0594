using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using CrowdSystem;


namespace HomeRunDerby
{
    public class DummyCrowdMember : ICrowdMember
    {
        Model model;
        Game game;
        Vector3 color;
        float offset;
        double random;

        public DummyCrowdMember(Game game, Vector3 color, double random)
        {
            this.game = game;
            this.model = game.Content.Load<Model>("models/dummy");
            this.color = color;
            this.random = random;
        }

        #region ICrowdMember Members

        public void Update(GameTime gameTime)
        {
            // The offset runs between -1 and 1 with a period of 2π/3, about 2.09 seconds. The
            // random phase keeps members from moving in step.
            offset = (float)Math.Sin((gameTime.TotalGameTime.TotalSeconds + random) * 3);
        }

        public void Cheer(float cheerTime)
        {
        }

        public void Boo(float booTime)
        {            
        }


        public void Draw(Matrix view, Matrix projection, Vector3 position)
        {
            // Vector3 is a struct, so this changes only the local copy and never the caller's
            // position. The bob ranges over ±2 units.
            position.Y += offset * 2f;

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // ContentManager returns the same cached model for every dummy, so all of them
                    // share these effects. Each member must set its own colour and world matrix
                    // right before drawing.
                    effect.Alpha = 1f;

                    effect.EnableDefaultLighting();
                    effect.View = view;
                    effect.Projection = projection;
                    effect.DiffuseColor = this.color;
                    float scale = 3.5f;
                    // A scale of 3.5 is applied first, then a rotation of zero degrees (the
                    // identity), then the move to the seat position.
                    effect.World = Matrix.CreateScale(scale) *
                                   Matrix.CreateRotationY(MathHelper.ToRadians(0f)) *
                                   Matrix.CreateTranslation(position);
                }
                mesh.Draw();
            }
        }
        #endregion
    }
}
