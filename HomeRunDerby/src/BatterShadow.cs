/*
 * Casts the batter's shadow, bat included, onto the field. DrawShadowMap looks at the batter from
 * the shadow light (LightManager.LightShadowDirection, LightDistanceFromTarget away) through an
 * orthographic projection, stores those matrices in the LightManager, and draws the avatar and the
 * bat into a render target cleared to transparent, leaving the batter's silhouette in the alpha.
 * Draw lays that silhouette on the ground: the corners of the light's view are followed along the
 * light direction down to the field, and a quad between those points is drawn black with the
 * shadow map's alpha. The light's projection is parallel, so the map lines up exactly with the
 * quad.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// Renders the batter's shadow map and draws the shadow on the field.
    /// </summary>
    public class BatterShadow
    {
        #region Fields

        /// <summary>
        /// Width and height of the shadow map, in texels.
        /// </summary>
        private const int ShadowMapSize = 512;

        /// <summary>
        /// Width and height, in world units, of the area around the batter that casts a shadow:
        /// the scaled avatar with the bat at full stretch.
        /// </summary>
        private const float ShadowAreaSize = 8;

        /// <summary>
        /// Darkness of the shadow.
        /// </summary>
        private const float ShadowAlpha = 0.5f;

        /// <summary>
        /// Height of the shadow above the field, so it is not lost in the grass.
        /// </summary>
        private const float GroundOffset = 0.02f;

        private GraphicsDevice device;
        private RenderTarget2D shadowRenderTarget;
        private Texture2D shadowMap;
        private BasicEffect shadowEffect;
        private VertexDeclaration vertexDeclaration;
        private VertexPositionTexture[] shadowVertices = new VertexPositionTexture[4];

        #endregion

        public void Initialize(Game game)
        {
            device = game.GraphicsDevice;

            shadowRenderTarget = new RenderTarget2D(device, ShadowMapSize, ShadowMapSize, 1, SurfaceFormat.Color);

            shadowEffect = new BasicEffect(device, null);
            shadowEffect.TextureEnabled = true;
            shadowEffect.LightingEnabled = false;
            shadowEffect.DiffuseColor = Vector3.Zero;
            shadowEffect.Alpha = ShadowAlpha;

            vertexDeclaration = new VertexDeclaration(device, VertexPositionTexture.VertexElements);

            // The texture corners of the quad; the positions are worked out each frame.
            shadowVertices[0].TextureCoordinate = new Vector2(0, 0);
            shadowVertices[1].TextureCoordinate = new Vector2(1, 0);
            shadowVertices[2].TextureCoordinate = new Vector2(0, 1);
            shadowVertices[3].TextureCoordinate = new Vector2(1, 1);
        }

        /// <summary>
        /// Draws the batter and the bat, seen from the light, into the shadow map. Must run before
        /// the scene is drawn, since changing render targets loses the back buffer.
        /// </summary>
        public void DrawShadowMap()
        {
            shadowMap = null;

            Batter batter = DerbyGame.AvatarManager.Batter;
            if (batter.AvatarRenderer == null || batter.BoneTransforms == null)
                return;

            LightManager light = DerbyGame.LightManager;
            Vector3 target = batter.Position;
            Vector3 lightPosition = target - light.LightShadowDirection * light.LightDistanceFromTarget;

            light.Light1View = Matrix.CreateLookAt(lightPosition, target, Vector3.Up);
            light.Light1Projection = Matrix.CreateOrthographic(ShadowAreaSize, ShadowAreaSize,
                                                               1, light.LightDistanceFromTarget * 2);
            light.LightFrustum.Matrix = light.Light1View * light.Light1Projection;

            device.SetRenderTarget(0, shadowRenderTarget);
            device.Clear(Color.TransparentBlack);

            AvatarRenderer renderer = batter.AvatarRenderer;
            renderer.View = light.Light1View;
            renderer.Projection = light.Light1Projection;
            renderer.World = Matrix.CreateScale(batter.Scale) *
                             Matrix.CreateRotationY(MathHelper.ToRadians(batter.Rotation)) *
                             Matrix.CreateTranslation(batter.Position);
            renderer.Draw(batter.BoneTransforms, batter.Expression);

            AvatarGameManager.BonesToWorldSpace(renderer, batter.BoneTransforms, batter.BoneWorldSpace);
            DerbyGame.AvatarManager.DrawBatShadow(batter.BoneWorldSpace, light.Light1View, light.Light1Projection);

            device.SetRenderTarget(0, null);
            shadowMap = shadowRenderTarget.GetTexture();
        }

        /// <summary>
        /// Draws the shadow from the latest shadow map onto the field.
        /// </summary>
        public void Draw()
        {
            if (shadowMap == null)
                return;

            LightManager light = DerbyGame.LightManager;
            Matrix lightView = light.Light1View;
            Vector3 direction = light.LightShadowDirection;
            float groundLevel = DerbyGame.Stadium.FieldLevel + GroundOffset;

            // The light view's first two columns are the light's right and up axes in world
            // space; from the batter, who is at the centre of the light's view, they reach the
            // corners of the shadow map.
            Vector3 right = new Vector3(lightView.M11, lightView.M21, lightView.M31);
            Vector3 up = new Vector3(lightView.M12, lightView.M22, lightView.M32);
            Vector3 target = DerbyGame.AvatarManager.Batter.Position;

            // Each corner is followed along the light to the ground. Texture v runs down while
            // the light's up runs up.
            float half = ShadowAreaSize / 2;
            for (int i = 0; i < shadowVertices.Length; i++)
            {
                Vector2 uv = shadowVertices[i].TextureCoordinate;
                Vector3 corner = target +
                                 right * ((uv.X * 2 - 1) * half) +
                                 up * ((1 - uv.Y * 2) * half);

                float distance = (groundLevel - corner.Y) / direction.Y;
                shadowVertices[i].Position = corner + direction * distance;
            }

            shadowEffect.World = Matrix.Identity;
            shadowEffect.View = DerbyGame.Camera.View;
            shadowEffect.Projection = DerbyGame.Camera.Projection;
            shadowEffect.Texture = shadowMap;

            RenderState renderState = device.RenderState;
            renderState.AlphaBlendEnable = true;
            renderState.SourceBlend = Blend.SourceAlpha;
            renderState.DestinationBlend = Blend.InverseSourceAlpha;
            renderState.DepthBufferWriteEnable = false;
            renderState.CullMode = CullMode.None;

            device.SamplerStates[0].AddressU = TextureAddressMode.Clamp;
            device.SamplerStates[0].AddressV = TextureAddressMode.Clamp;
            device.VertexDeclaration = vertexDeclaration;

            shadowEffect.Begin();
            foreach (EffectPass pass in shadowEffect.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, shadowVertices, 0, 2);
                pass.End();
            }
            shadowEffect.End();

            renderState.AlphaBlendEnable = false;
            renderState.DepthBufferWriteEnable = true;
            renderState.CullMode = CullMode.CullCounterClockwiseFace;
        }
    }
}
