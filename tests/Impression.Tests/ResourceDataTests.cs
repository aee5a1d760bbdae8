/*
 * Tests how sprite and model assets load, and how Serializer and Deserializer pass effects,
 * materials, models and sprites. Helpers in other test classes write the assets to disk. A game
 * and device are then created over that directory, so loads go through game.Content. A resource
 * without a name serializes to empty text, and an empty element reads back as null. An element
 * with text is resolved through the game's ContentManager service, so the instance that content
 * already holds is returned.
 */
using System;
using System.Xml.Linq;
using Impression.Content;
using Impression.Data;
using Impression.Graphics;
using Xunit;

namespace Impression.Tests
{
    public class ResourceDataTests
    {
        /// <summary>
        /// A sprite on "texture2" and a model on "material", beside the effect material's assets.
        /// </summary>
        static string WriteSpriteAndModel()
        {
            EffectTests.WriteEffectMaterial("material");
            ContentTests.WriteAsset("sprite", typeof(Sprite), w =>
            {
                w.Write("texture2");
                // The source rectangle fields, read back below as Rectangle(1, 0, 1, 1).
                w.Write(1); w.Write(0); w.Write(1); w.Write(1);
            });
            return ContentTests.WriteAsset("model", typeof(Model), w =>
            {
                w.Write(typeof(VertexBuffer).FullName);
                // The 60 vertex bytes at the 20-byte stride asserted below give 3 vertices. The 6
                // index bytes give 3 indices of two bytes each.
                BufferTests.WriteVertexBuffer(w, new byte[60]);
                w.Write(typeof(IndexBuffer).FullName);
                BufferTests.WriteIndexBuffer(w, true, new byte[6]);
                w.Write("material");
            });
        }

        [Fact]
        public void SpriteAndModelAssetsGiveTheirParts()
        {
            Game game;
            BufferTests.NewDevice(out game, WriteSpriteAndModel());

            var sprite = game.Content.Load<Sprite>("sprite");
            var model = game.Content.Load<Model>("model");

            Assert.Same(game.Content.Load<Texture2D>("texture2"), sprite.Texture);
            Assert.Equal(new Rectangle(1, 0, 1, 1), sprite.SourceRectangle);
            Assert.Equal("sprite", sprite.Name);
            Assert.Equal(3, model.VertexBuffer.VertexCount);
            Assert.Equal(20, model.VertexBuffer.VertexDeclaration.VertexStride);
            Assert.Equal(3, model.IndexBuffer.IndexCount);
            Assert.Same(game.Content.Load<Material>("material"), model.Material);
            Assert.Equal("model", model.Name);
        }

        static XElement Serialize(object value)
        {
            var element = new XElement("value");
            new Serializer().Serialize(element, value);
            return element;
        }

        [Fact]
        public void ResourcesRoundTripByNameThroughTheGamesContent()
        {
            Game game;
            BufferTests.NewDevice(out game, WriteSpriteAndModel());
            var deserializer = new Deserializer(game);
            var effect = game.Content.Load<Effect>("effect");
            var material = game.Content.Load<Material>("material");
            var model = game.Content.Load<Model>("model");

            // The material as loaded serializes to empty text. It is given a name below, after
            // IsReadOnly is cleared.
            Assert.Equal("", Serialize(material).Value);
            material.IsReadOnly = false;
            material.Name = "material";

            Assert.Same(effect, deserializer.Deserialize<Effect>(Serialize(effect)));
            Assert.Same(material, deserializer.Deserialize<Material>(Serialize(material)));
            Assert.Same(model, deserializer.Deserialize<Model>(Serialize(model)));
            // Only the element's text is used for the lookup. The element name here differs from
            // the "value" that Serialize writes.
            Assert.Same(game.Content.Load<Sprite>("sprite"), deserializer.Deserialize<Sprite>(new XElement("sprite", "sprite")));
        }

        [Fact]
        public void EmptyElementsReadAsNullAndNamesNeedTheContentManager()
        {
            Game game;
            GraphicsDevice device = BufferTests.NewDevice(out game);
            var deserializer = new Deserializer(game);
            var unnamedEffect = new Effect(device, System.Text.Encoding.UTF8.GetBytes(EffectTests.Code));

            Assert.Equal("", Serialize(unnamedEffect).Value);
            Assert.Equal("", Serialize(new Material(device, unnamedEffect)).Value);
            Assert.Equal("", Serialize(new Model(null, null, null)).Value);
            Assert.Null(deserializer.Deserialize<Effect>(new XElement("value")));
            Assert.Null(deserializer.Deserialize<Material>(new XElement("value")));
            Assert.Null(deserializer.Deserialize<Model>(new XElement("value")));
            Assert.Null(deserializer.Deserialize<Sprite>(new XElement("value")));

            // Without the ContentManager service a name cannot be resolved, so each type throws
            // instead of returning null.
            game.Services.RemoveService(typeof(ContentManager));
            var named = new XElement("value", "name");
            Assert.Throws<InvalidOperationException>(() => deserializer.Deserialize<Effect>(named));
            Assert.Throws<InvalidOperationException>(() => deserializer.Deserialize<Material>(named));
            Assert.Throws<InvalidOperationException>(() => deserializer.Deserialize<Model>(named));
            Assert.Throws<InvalidOperationException>(() => deserializer.Deserialize<Sprite>(named));
        }
    }
}
