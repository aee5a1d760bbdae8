using Impression.Animations;
using System;
using System.Collections.Generic;

namespace Impression.Content
{
    /// <summary>
    /// Reads a AnimationClip from a given input stream.
    /// </summary>
    public class AnimationClipReader : ContentTypeReader<AnimationClip>
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AnimationClipReader class.
        /// </summary>
        public AnimationClipReader()
        {
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Reads a AnimationClip from the specified input stream.
        /// </summary>
        /// <param name="input">A reader to get data from a binary stream.</param>
        /// <param name="existingInstance">
        /// An existing object that should be associated with the Resource type. This value can be null.
        /// </param>
        /// <returns>A new instance of the resource object.</returns>
        protected override AnimationClip Read(ContentReader input, AnimationClip existingInstance)
        {
            // Read resource duration.
            TimeSpan duration = input.ReadObject<TimeSpan>();

            // Read default loop type.
            LoopType loopType = (LoopType)input.ReadInt32();

            // The field order is fixed: duration, loop type as Int32, curve count, then that many
            // pairs of target name and curve. A duplicate target name makes Dictionary.Add throw
            // ArgumentException.
            int count = input.ReadInt32();

            // Temporary collection of curves.
            var curves = new Dictionary<string, Curve>();
            for (int i = 0; i < count; i++)
            {
                // Read target name.
                string target = input.ReadString();

                // Read animation curve.
                Curve curve = input.ReadObject<Curve>();

                // Save the attribute.
                curves.Add(target, curve);
            }

            // Create a new clip.
            var clip = new AnimationClip(duration, loopType, curves);
            // The asset name becomes the clip name. The XML serializer stores it, and Animation
            // uses it as the state name when the clip is assigned through Clip.
            clip.Name = input.AssetName;

            // Return the new resource.
            return clip;
        }
        #endregion Methods
    }
}
