/*
 * Tests content loading. WriteAsset writes .asset files into one Content folder under the base
 * directory, and the other test classes use it too. The tests load an animation clip, check that
 * loading by name is cached, and round-trip the clip through the serializer by its asset name.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Impression.Animations;
using Impression.Content;
using Impression.Data;
using Xunit;

namespace Impression.Tests
{
    public class ContentTests
    {
        /// <summary>
        /// Writes an asset in the layout the content manager reads: the type tag, then the fields
        /// its reader reads. Returns the root directory.
        /// </summary>
        internal static string WriteAsset(string name, Type type, Action<BinaryWriter> write)
        {
            // Every test writes into this one directory, so assets with the same name overwrite
            // each other; the tests run one at a time.
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content");
            Directory.CreateDirectory(root);
            // File.Create truncates any file already written under this name.
            using (var writer = new BinaryWriter(File.Create(Path.Combine(root, name + ".asset"))))
            {
                writer.Write(type.FullName);
                write(writer);
            }
            return root;
        }

        static string WriteClip(string name)
        {
            return WriteAsset(name, typeof(AnimationClip), w =>
            {
                // Clip layout: the duration's type name and its ticks (2 s), the loop type, the
                // curve count 1, then the curve's property name, its type name, its key count 2,
                // and each key's position and value: (0, 0) and (2, 10).
                w.Write("System.TimeSpan");
                w.Write(TimeSpan.FromSeconds(2).Ticks);
                w.Write((int)LoopType.Loop);
                w.Write(1);
                w.Write("Position.X");
                w.Write("Impression.Curve");
                w.Write(2);
                w.Write(0f); w.Write(0f);
                w.Write(2f); w.Write(10f);
            });
        }

        [Fact]
        public void LoadsAnimationClipOnceByName()
        {
            // Built directly on an empty service container, with the clip's directory as its root.
            var content = new ContentManager(new GameServiceContainer(), WriteClip("clip"));

            var clip = content.Load<AnimationClip>("clip");

            Assert.Equal(TimeSpan.FromSeconds(2), clip.Duration);
            Assert.Equal(LoopType.Loop, clip.LoopType);
            // The test expects 5 at position 1, halfway between the keys valued 0 and 10.
            Assert.Equal(5f, clip.Curves["Position.X"].Evaluate(1f));
            Assert.Equal("clip", clip.Name);
            // A second Load of the same name returns the cached instance.
            Assert.Same(clip, content.Load<AnimationClip>("clip"));
            Assert.Throws<FileNotFoundException>(() => content.Load<AnimationClip>("missing"));
        }

        [Fact]
        public void ClipDataRoundTripsThroughTheGamesContent()
        {
            var game = new Game();
            // Uses the game's own content manager, which Deserializer finds through the game's
            // services.
            game.Content.RootDirectory = WriteClip("dataclip");
            var clip = game.Content.Load<AnimationClip>("dataclip");

            var element = new XElement("clip");
            new Serializer().Serialize(element, clip);
            Assert.Equal("dataclip", element.Value);
            Assert.Same(clip, new Deserializer(game).Deserialize<AnimationClip>(element));

            var unnamed = new XElement("clip");
            // A clip built in code has no name, so it serializes to an empty string and
            // deserializes to null.
            new Serializer().Serialize(unnamed, new AnimationClip(TimeSpan.Zero, LoopType.Once, null));
            Assert.Equal("", unnamed.Value);
            Assert.Null(new Deserializer(game).Deserialize<AnimationClip>(unnamed));

            // Without the ContentManager service, deserializing a name throws
            // InvalidOperationException.
            game.Services.RemoveService(typeof(ContentManager));
            Assert.Throws<InvalidOperationException>(() => new Deserializer(game).Deserialize<AnimationClip>(element));
        }
    }
}
