// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.AvatarDescription and AvatarBodyType
// (an avatar as its description bytes; the body type is read from them).
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The body type of an avatar.
    /// </summary>
    public enum AvatarBodyType
    {
        Female,
        Male
    }

    /// <summary>
    /// Describes an avatar by its bytes. In the stand-in's own layout the lowest bit of the first
    /// byte is the body type (1 male, 0 female); the other bytes are the avatar's looks, which
    /// nothing here draws.
    /// </summary>
    public class AvatarDescription
    {
        #region Fields
        /// <summary>Size of the descriptions CreateRandom makes.</summary>
        private const int DescriptionSize = 64;

        private static readonly Random random = new Random();
        private readonly byte[] description;
        #endregion

        #region Properties

        /// <summary>The body type, read from the description.</summary>
        public AvatarBodyType BodyType
        {
            get
            {
                if (description.Length > 0 && (description[0] & 1) == 1)
                    return AvatarBodyType.Male;
                return AvatarBodyType.Female;
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// An avatar from stored description bytes.
        /// </summary>
        public AvatarDescription(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            description = (byte[])data.Clone();
        }

        /// <summary>
        /// An avatar of random looks and body type.
        /// </summary>
        public static AvatarDescription CreateRandom()
        {
            byte[] data = new byte[DescriptionSize];
            lock (random)
                random.NextBytes(data);
            return new AvatarDescription(data);
        }
        #endregion
    }
}
