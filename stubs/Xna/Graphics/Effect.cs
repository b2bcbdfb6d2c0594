// Stand-in for XNA 3.1: effects. No shaders run: an effect keeps the values its parameters are given
// (and returns them), its parameters and techniques exist by whatever name the game asks for, and
// Begin/End on the effect and its passes draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// An effect: named parameters and a technique made of passes.
    /// </summary>
    public class Effect
    {
        #region Fields

        private readonly EffectParameterCollection parameters = new EffectParameterCollection();
        private EffectTechnique currentTechnique = new EffectTechnique();

        #endregion

        #region Initialization

        /// <summary>
        /// The blank placeholder a content load makes.
        /// </summary>
        protected Effect()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The parameters, by name; a name not seen before makes a new parameter.
        /// </summary>
        public EffectParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// The technique drawn with.
        /// </summary>
        public EffectTechnique CurrentTechnique
        {
            get { return currentTechnique; }
            set { currentTechnique = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A copy of the effect with parameters of its own, holding the values set so far.
        /// </summary>
        public Effect Clone(GraphicsDevice device)
        {
            Effect clone = new Effect();
            parameters.CopyTo(clone.parameters);
            return clone;
        }

        /// <summary>
        /// Starts drawing with the current technique.
        /// </summary>
        public void Begin()
        {
        }

        /// <summary>
        /// Ends drawing with the current technique.
        /// </summary>
        public void End()
        {
        }

        /// <summary>
        /// Sends changed parameter values to the device between a pass's Begin and End.
        /// </summary>
        public void CommitChanges()
        {
        }

        #endregion
    }

    /// <summary>
    /// A pool of parameters shared between effects.
    /// </summary>
    public class EffectPool
    {
    }

    /// <summary>
    /// One named effect parameter; it holds the last value set.
    /// </summary>
    public class EffectParameter
    {
        #region Fields

        private object value;

        #endregion

        #region Initialization

        /// <summary>
        /// A parameter holding nothing yet.
        /// </summary>
        internal EffectParameter()
        {
        }

        /// <summary>
        /// A parameter holding the same value.
        /// </summary>
        internal EffectParameter Clone()
        {
            EffectParameter clone = new EffectParameter();
            clone.value = value;
            return clone;
        }

        #endregion

        #region SetValue

        /// <summary>Sets a float.</summary>
        public void SetValue(float value)
        {
            this.value = value;
        }

        /// <summary>Sets an array of floats.</summary>
        public void SetValue(float[] value)
        {
            this.value = (float[])value.Clone();
        }

        /// <summary>Sets a 2D vector.</summary>
        public void SetValue(Vector2 value)
        {
            this.value = value;
        }

        /// <summary>Sets an array of 2D vectors.</summary>
        public void SetValue(Vector2[] value)
        {
            this.value = (Vector2[])value.Clone();
        }

        /// <summary>Sets a vector.</summary>
        public void SetValue(Vector3 value)
        {
            this.value = value;
        }

        /// <summary>Sets a 4D vector.</summary>
        public void SetValue(Vector4 value)
        {
            this.value = value;
        }

        /// <summary>Sets a matrix.</summary>
        public void SetValue(Matrix value)
        {
            this.value = value;
        }

        /// <summary>Sets a texture.</summary>
        public void SetValue(Texture value)
        {
            this.value = value;
        }

        #endregion

        #region GetValue

        /// <summary>The float set, or 0.</summary>
        public float GetValueSingle()
        {
            return value is float ? (float)value : 0f;
        }

        /// <summary>The 2D texture set, or null.</summary>
        public Texture2D GetValueTexture2D()
        {
            return value as Texture2D;
        }

        #endregion
    }

    /// <summary>
    /// An effect's parameters, by name and made on demand.
    /// </summary>
    public class EffectParameterCollection
    {
        private readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        /// <summary>
        /// The parameter of a name, made if not seen before.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                if (!parameters.TryGetValue(name, out parameter))
                {
                    parameter = new EffectParameter();
                    parameters.Add(name, parameter);
                }
                return parameter;
            }
        }

        /// <summary>
        /// Gives the other collection a copy of each parameter.
        /// </summary>
        internal void CopyTo(EffectParameterCollection other)
        {
            foreach (KeyValuePair<string, EffectParameter> parameter in parameters)
                other.parameters[parameter.Key] = parameter.Value.Clone();
        }
    }

    /// <summary>
    /// A technique: one pass.
    /// </summary>
    public class EffectTechnique
    {
        private readonly EffectPassCollection passes = new EffectPassCollection(new EffectPass());

        /// <summary>
        /// A technique with one pass.
        /// </summary>
        internal EffectTechnique()
        {
        }

        /// <summary>The technique's passes.</summary>
        public EffectPassCollection Passes
        {
            get { return passes; }
        }
    }

    /// <summary>
    /// One pass of a technique.
    /// </summary>
    public class EffectPass
    {
        /// <summary>
        /// A pass.
        /// </summary>
        internal EffectPass()
        {
        }

        /// <summary>
        /// Starts drawing with the pass.
        /// </summary>
        public void Begin()
        {
        }

        /// <summary>
        /// Ends drawing with the pass.
        /// </summary>
        public void End()
        {
        }
    }

    /// <summary>
    /// A technique's passes.
    /// </summary>
    public class EffectPassCollection : IEnumerable<EffectPass>
    {
        private readonly List<EffectPass> passes;

        /// <summary>
        /// A collection of the given passes.
        /// </summary>
        internal EffectPassCollection(params EffectPass[] passes)
        {
            this.passes = new List<EffectPass>(passes);
        }

        /// <summary>The pass at an index.</summary>
        public EffectPass this[int index]
        {
            get { return passes[index]; }
        }

        /// <summary>How many passes there are.</summary>
        public int Count
        {
            get { return passes.Count; }
        }

        /// <summary>Enumerates the passes.</summary>
        public IEnumerator<EffectPass> GetEnumerator()
        {
            return passes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The built-in effect: world, view and projection, a texture, a colour and lighting switches;
    /// the texture and the opacity are kept in parameters.
    /// </summary>
    public class BasicEffect : Effect
    {
        #region Initialization

        /// <summary>
        /// A basic effect on a device (the pool is not used).
        /// </summary>
        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
        {
        }

        #endregion

        #region Properties

        /// <summary>The world matrix.</summary>
        public Matrix World { get; set; }

        /// <summary>The view matrix.</summary>
        public Matrix View { get; set; }

        /// <summary>The projection matrix.</summary>
        public Matrix Projection { get; set; }

        /// <summary>The diffuse colour.</summary>
        public Vector3 DiffuseColor { get; set; }

        /// <summary>The opacity.</summary>
        public float Alpha
        {
            get { return Parameters["Alpha"].GetValueSingle(); }
            set { Parameters["Alpha"].SetValue(value); }
        }

        /// <summary>The texture.</summary>
        public Texture2D Texture
        {
            get { return Parameters["BasicTexture"].GetValueTexture2D(); }
            set { Parameters["BasicTexture"].SetValue(value); }
        }

        /// <summary>Whether the texture is used.</summary>
        public bool TextureEnabled { get; set; }

        /// <summary>Whether lighting is on.</summary>
        public bool LightingEnabled { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Turns lighting on with the standard three-light rig.
        /// </summary>
        public void EnableDefaultLighting()
        {
            LightingEnabled = true;
        }

        #endregion
    }
}
