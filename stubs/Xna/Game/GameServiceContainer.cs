// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GameServiceContainer (Game.Services).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Services of the game, one object per service type.
    /// </summary>
    public class GameServiceContainer : IServiceProvider
    {
        #region Fields
        private Dictionary<Type, object> services = new Dictionary<Type, object>();
        #endregion

        /// <summary>
        /// Registers a service; a type can be registered once.
        /// </summary>
        public void AddService(Type type, object provider)
        {
            if (services.ContainsKey(type))
                throw new ArgumentException("A service of this type is already registered.", "type");
            services.Add(type, provider);
        }

        /// <summary>
        /// The service of that type, or null.
        /// </summary>
        public object GetService(Type type)
        {
            object provider;
            services.TryGetValue(type, out provider);
            return provider;
        }

        /// <summary>
        /// Forgets the service of that type.
        /// </summary>
        public void RemoveService(Type type)
        {
            services.Remove(type);
        }
    }
}
