// Stand-in for the custom avatar animation library: the content reader of
// CustomAvatarAnimationData.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// Reads an animation from its content file: the name (a string), the length (ticks, 64-bit),
    /// the keyframe count (32-bit), then each keyframe as its bone (32-bit), its time (ticks,
    /// 64-bit) and its transform (16 floats, row by row).
    /// </summary>
    public class CustomAvatarAnimationReader : ContentTypeReader<CustomAvatarAnimationData>
    {
        protected override CustomAvatarAnimationData Read(ContentReader input,
            CustomAvatarAnimationData existingInstance)
        {
            string name = input.ReadString();
            TimeSpan length = TimeSpan.FromTicks(input.ReadInt64());
            int count = input.ReadInt32();

            List<Keyframe> keyframes = new List<Keyframe>(count);
            for (int i = 0; i < count; i++)
            {
                int bone = input.ReadInt32();
                TimeSpan time = TimeSpan.FromTicks(input.ReadInt64());
                float[] m = new float[16];
                for (int j = 0; j < m.Length; j++)
                    m[j] = input.ReadSingle();

                Matrix transform = new Matrix(
                    m[0], m[1], m[2], m[3],
                    m[4], m[5], m[6], m[7],
                    m[8], m[9], m[10], m[11],
                    m[12], m[13], m[14], m[15]);
                keyframes.Add(new Keyframe(bone, time, transform));
            }

            return new CustomAvatarAnimationData(name, length, keyframes);
        }
    }
}
