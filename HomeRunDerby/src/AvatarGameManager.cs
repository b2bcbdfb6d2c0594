/*
 * Loads and holds the avatar assets used during play: the walk, swing and throw animations, the
 * pitcher and batter with their faces and bone buffers, two bat models, a star particle system and
 * the batter's shadow. Initialize must run before any other call because it creates everything the
 * draw methods use. BonesToWorldSpace turns an avatar's local pose into world matrices. The
 * right-hand bone of that result places the ball in the pitcher's hand and the bat in the batter's
 * grip. The bonus bat also gives off stars along its length and updates and draws them itself.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using CustomAvatarAnimation;

namespace HomeRunDerby
{
    /// <summary>
    /// This class is used to manage the Avatar objects during the game.  It holds custom
    /// animations, avatars, and particle systems that are used during the game.
    /// </summary>
    public class AvatarGameManager
    {
        /// <summary>
        /// Index of the right hand in the avatar skeleton; every bat's world matrix and the
        /// pitcher's ball position come from this bone.
        /// </summary>
        private const int RightHandBone = 49;

        public CustomAvatarAnimationPlayer WalkAnimation;
        public CustomAvatarAnimationPlayer SwingAnimation;
        public CustomAvatarAnimationPlayer ThrowAnimation;
        public AvatarAnimation BatterCelebration;

        public Pitcher Pitcher;
        public Batter Batter;

        private Model woodBat;
        private Model bonusBat;

        private StarParticleSystem starParticleSystem;
        /// <summary>
        /// Bat type from the previous DrawBat call, used to clear old stars when play switches from
        /// the wood bat to the bonus bat.
        /// </summary>
        private BatType lastBatType;

        private BatterShadow batterShadow;

        public AvatarGameManager()
        { }

        public void Initialize(Game game)
        {
            ContentManager content = game.Content;

            CustomAvatarAnimationData data = content.Load<CustomAvatarAnimationData>("Animations/walk");
            WalkAnimation = new CustomAvatarAnimationPlayer(data.Name, data.Length, data.Keyframes);

            data = content.Load<CustomAvatarAnimationData>("Animations/swing");
            SwingAnimation = new CustomAvatarAnimationPlayer(data.Name, data.Length, data.Keyframes);

            data = content.Load<CustomAvatarAnimationData>("Animations/throw");
            ThrowAnimation = new CustomAvatarAnimationPlayer(data.Name, data.Length, data.Keyframes);

            Pitcher = new Pitcher();
            Pitcher.Scale = 1.75f;
            Pitcher.Expression = new AvatarExpression();
            Pitcher.Expression.LeftEye = AvatarEye.Angry;
            Pitcher.Expression.RightEye = AvatarEye.Angry;
            Pitcher.Expression.LeftEyebrow = AvatarEyebrow.Angry;
            Pitcher.Expression.RightEyebrow = AvatarEyebrow.Angry;
            Pitcher.Expression.Mouth = AvatarMouth.Angry;
            // Each bone buffer is filled with identity matrices up to AvatarRenderer.BoneCount, so
            // BonesToWorldSpace can write to it by index.
            Pitcher.BoneWorldSpace = new List<Matrix>(AvatarRenderer.BoneCount);
            for (int bone = 0; bone < AvatarRenderer.BoneCount; bone++)
                Pitcher.BoneWorldSpace.Add(Matrix.Identity);

            Batter = new Batter();
            Batter.Scale = 1.75f;
            Batter.Expression = new AvatarExpression();
            Batter.Expression.LeftEye = AvatarEye.Neutral;
            Batter.Expression.RightEye = AvatarEye.Neutral;
            Batter.Expression.LeftEyebrow = AvatarEyebrow.Neutral;
            Batter.Expression.RightEyebrow = AvatarEyebrow.Neutral;
            Batter.Expression.Mouth = AvatarMouth.Neutral;
            Batter.BoneWorldSpace = new List<Matrix>(AvatarRenderer.BoneCount);
            for (int bone = 0; bone < AvatarRenderer.BoneCount; bone++)
                Batter.BoneWorldSpace.Add(Matrix.Identity);
            // The batter's local pose list starts as identity. With an identity pose each bone's
            // result is just its bind pose, and DrawBat's null check passes from the start.
            Batter.BoneTransforms = new List<Matrix>(AvatarRenderer.BoneCount);
            for (int bone = 0; bone < AvatarRenderer.BoneCount; bone++)
                Batter.BoneTransforms.Add(Matrix.Identity);

            woodBat = content.Load<Model>("Models/baseballbatwood");
            bonusBat = content.Load<Model>("Models/baseballbat");
            starParticleSystem = new StarParticleSystem(game, game.Content);
            starParticleSystem.Initialize();

            batterShadow = new BatterShadow();
            batterShadow.Initialize(game);
        }

        /// <summary>
        /// Return the world position of the hand bone for the Pitcher avatar.  This is where the baseball
        /// will act like it's being held.
        /// </summary>
        public Vector3 GetPitcherHandPosition()
        {
            // Recomputes the pitcher's world bones before reading the hand, so the position
            // matches the current pose. If the renderer is not loaded, the buffer keeps its
            // earlier contents (identity at first, which gives the origin).
            BonesToWorldSpace(Pitcher.AvatarRenderer, Pitcher.BoneTransforms, Pitcher.BoneWorldSpace);
            Matrix transform = Pitcher.BoneWorldSpace[RightHandBone];

            Quaternion quat;
            Vector3 pos, scale;
            // Decompose splits the bone matrix into scale, rotation and translation; only the
            // translation, the hand's world position, is returned.
            transform.Decompose(out scale, out quat, out pos);

            return pos;
        }

        public void DrawBat(GameTime gameTime, BatType batType)
        {
            // Draws nothing while the batter's renderer or pose list is missing, and in that case
            // lastBatType is not updated.
            if (Batter.AvatarRenderer == null) return;
            if (Batter.BoneTransforms == null) return;

            BonesToWorldSpace(Batter.AvatarRenderer, Batter.BoneTransforms, Batter.BoneWorldSpace);

            if (batType == BatType.Regular)
                DrawWoodBat();
            else
                DrawBonusBat(gameTime);

            // Lets the next bonus-bat draw tell whether it is the first bonus frame after a
            // switch.
            lastBatType = batType;
        }

        /// <summary>
        /// Draws the wood bat with the same grip as DrawWoodBat, but with bones, view and
        /// projection supplied by the caller. bones must already hold world-space matrices with at
        /// least RightHandBone + 1 entries.
        /// </summary>
        public void DrawBatShadow(IList <Matrix> bones, Matrix view, Matrix  projection)
        {
            // Grip offset: turn the bat -18 degrees about Y, then shift it slightly in X and Y.
            // Matrices combine left to right, so the model is scaled first, then offset, then
            // carried by the hand bone.
            Matrix localOffset = Matrix.CreateRotationY(MathHelper.ToRadians(-18.0f)) *
                                 Matrix.CreateTranslation(0.01f, .025f, 0.0f);

            foreach (ModelMesh mesh in woodBat.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = Matrix.CreateScale(1.2f) *
                                   localOffset *
                                   bones[RightHandBone];
                    effect.View = view;
                    effect.Projection = projection;
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Uses the world bones that DrawBat has just computed, with the game camera's view and
        /// projection.
        /// </summary>
        private void DrawWoodBat()
        {
            Matrix localOffset = Matrix.CreateRotationY(MathHelper.ToRadians(-18.0f)) *
                                 Matrix.CreateTranslation(0.01f, .025f, 0.0f);

            foreach (ModelMesh mesh in woodBat.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = Matrix.CreateScale(1.2f) *
                                   localOffset * 
                                   Batter.BoneWorldSpace[RightHandBone];
                    effect.View = DerbyGame.Camera.View;
                    effect.Projection = DerbyGame.Camera.Projection;
                }
                mesh.Draw();
            }
        }

        private void DrawBonusBat(GameTime gameTime)
        {
            Matrix localOffset = Matrix.CreateRotationY(MathHelper.ToRadians(-20.0f)) *
                                 Matrix.CreateTranslation(0.01f, .05f, 0.0f);

            // Stars are cleared only on the first bonus frame after wood, so stars from an earlier
            // bonus period are not drawn again.
            if (lastBatType == BatType.Regular)
                starParticleSystem.RetireAllParticles();
            // Stars are emitted at 150 per second of frame time. A 1/60 s frame gives (int)2.5 = 2
            // stars, and a frame shorter than 1/150 s adds none.
            int numberOfParticles = (int)(150 * (float)gameTime.ElapsedGameTime.TotalSeconds);
            Matrix world = Matrix.CreateScale(1.2f) *
                           localOffset *
                           Batter.BoneWorldSpace[RightHandBone];

            // Four points in the bat's model space: pos1 is 0.30 along the bat's Z axis, pos2 is
            // 0.81 on that axis, and pos3 and pos4 sit at 0.81 but offset to either side. All four
            // are moved into world space by the same matrix as the mesh.
            Vector3 pos1 = Vector3.Transform(new Vector3(0, 0, .30f), world);
            Vector3 pos2 = Vector3.Transform(new Vector3(0, 0, .81f), world);
            Vector3 pos3 = Vector3.Transform(new Vector3(-.05f, -.025f, .81f), world);
            Vector3 pos4 = Vector3.Transform(new Vector3(.05f, .025f, .81f), world);
            for (int i = 0; i < numberOfParticles; i++)
            {
                // Next(1, 1000) % 3 picks one of three lines that start at pos1, and Next(1, 100)
                // / 100 places the star 0.01 to 0.99 of the way along it. This spreads stars in a
                // narrow fan along the barrel, each with zero starting velocity.
                switch (DerbyGame.Random.Next(1, 1000) % 3)
                {
                    case 0:
                        starParticleSystem.AddParticle(Vector3.Lerp(pos1, pos2, DerbyGame.Random.Next(1, 100) / 100.0f), Vector3.Zero);
                        break;
                    case 1:
                        starParticleSystem.AddParticle(Vector3.Lerp(pos1, pos3, DerbyGame.Random.Next(1, 100) / 100.0f), Vector3.Zero);
                        break;
                    case 2:
                        starParticleSystem.AddParticle(Vector3.Lerp(pos1, pos4, DerbyGame.Random.Next(1, 100) / 100.0f), Vector3.Zero);
                        break;
                }
            }

            foreach (ModelMesh mesh in bonusBat.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = world;
                           
                    effect.View = DerbyGame.Camera.View;
                    effect.Projection = DerbyGame.Camera.Projection;
                }
                mesh.Draw();
            }


            // Stars are updated and drawn only here, so they are neither updated nor drawn while
            // the wood bat is in use. The camera matrices are passed in every frame before
            // drawing.
            starParticleSystem.Update(gameTime);
            starParticleSystem.SetCamera(DerbyGame.Camera.View, DerbyGame.Camera.Projection);
            starParticleSystem.Draw(gameTime);
        }

        public void DrawBatterShadowMap()
        {
            batterShadow.DrawShadowMap();
        }

        public void DrawBatterShadow()
        {
            batterShadow.Draw();
        }

        /// <summary>
        /// Each bone's world matrix is its pose times its bind pose times its parent's world
        /// matrix. A bone whose parent index is -1 uses the renderer's World instead. The parent's
        /// entry is read from the same list being written, so a parent must come before its
        /// children in bone order for the result to be current. Nothing changes while the renderer
        /// is not loaded.
        /// </summary>
        public static void BonesToWorldSpace(AvatarRenderer renderer, IList<Matrix> animationPose, IList<Matrix> boneToUpdate)
        {
            if (!renderer.IsLoaded)
                return;

            IList<Matrix> bindPose = renderer.BindPose;
            IList<int> parentBones = renderer.ParentBones;

            for (int bone = 0; bone < AvatarRenderer.BoneCount; bone++)
            {
                Matrix parentWorldSpace = parentBones[bone] != -1 ? boneToUpdate[parentBones[bone]] : renderer.World;
                boneToUpdate[bone] = Matrix.Multiply(Matrix.Multiply(animationPose[bone], bindPose[bone]), parentWorldSpace);
            }
        }
    }
}
