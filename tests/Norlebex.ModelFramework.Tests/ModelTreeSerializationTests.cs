using System;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Internal;
using Xunit;

namespace Norlebex.ModelFramework.Tests
{
    public class ModelTreeSerializationTests
    {
        class App : IAppIdentification
        {
            public Version AppVersion => new Version(1, 2, 3, 4);
            public byte AppFamilyCode => 7;
            public string AppFamilyName => "Test";
        }

        // Never called: the serializer is used with CompressionType.None, as the domain (013) uses it.
        class NoCompression : ICompressionProvider
        {
            public void Compress(CompressionType compressionVersion, System.IO.Stream uncompressedStream, System.IO.Stream compressedStream) { throw new NotSupportedException(); }
            public CompressionType Decompress(System.IO.Stream compressedStream, System.IO.Stream uncompressedStream) { throw new NotSupportedException(); }
        }

        class AllSane : ISerializationDebugSanityAssertion
        {
            public bool IsPropertySane(INamedProperty namedProperty, out string errorDescription) { errorDescription = null; return true; }
        }

        static GenericModelNode CreateTree()
        {
            var child = new GenericModelNode(new Key(3, PropertyType.Int));
            child.SetProperty(new NamedProperty(PropertyType.IntArray, "Levels", null, new[] { 40, 55, -5 }));
            var root = new GenericModelNode(new Key("Session"));
            root.SetProperty(new NamedProperty(PropertyType.String, "Patient", null, "Doe, Jane"));
            root.SetProperty(new NamedProperty(PropertyType.Bool, "Done", null, true));
            root.SetProperty(new NamedProperty(PropertyType.Node, "Result", null, child));
            return root;
        }

        [Fact]
        public void ModelTreeReadsBackEqualFromBinaryAndXml()
        {
            var selector = GenericModelNodeSelector.Default;
            var tree = CreateTree();
            SerializationHeader header;

            var binary = new BinarySerializer(new NoCompression(), new App(), new AllSane());
            var fromBinary = new GenericModelNode(new Key("Session"));
            var data = binary.Serialize(tree, new BinarySerializationParams(selector) { IncludeContentHash = true });
            Assert.Empty(binary.Deserialize(fromBinary, data, GenericModelNodeSelector.InterpretCustomSelector, true, out header));
            Assert.True(tree.Compare(fromBinary, selector));

            var text = new TextSerializer(new App());
            var fromXml = new GenericModelNode(new Key("Session"));
            var xml = text.Serialize(tree, new XmlSerializationParams(selector));
            Assert.Empty(text.Deserialize(fromXml, xml, GenericModelNodeSelector.InterpretCustomSelector, true, out header));
            Assert.True(tree.Compare(fromXml, selector));

            fromXml.SetProperty(new NamedProperty(PropertyType.Bool, "Done", null, false));
            Assert.False(tree.Compare(fromXml, selector));
        }
    }
}
