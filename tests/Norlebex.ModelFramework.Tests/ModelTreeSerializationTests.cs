/*
 * Checks that GenericModelNode trees read back equal after a round trip through BinarySerializer
 * and TextSerializer. Each test serializes a tree, reads the data into a fresh root with the same
 * key, expects an empty list of errors and compares with the default selector. The nested classes
 * supply fixed identification, a compression provider that throws if it is ever used, and a sanity
 * check that accepts every property.
 */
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
        /// <summary>
        /// Both serializers are given these fixed identification values.
        /// </summary>
        class App : IAppIdentification
        {
            public Version AppVersion => new Version(1, 2, 3, 4);
            public byte AppFamilyCode => 7;
            public string AppFamilyName => "Test";
        }

        // Never called: the serializer is used with CompressionType.None, as the domain (PhonemeTest.Domain) uses it.
        class NoCompression : ICompressionProvider
        {
            /// <summary>
            /// Throwing makes the test fail if the binary serializer ever calls for compression.
            /// </summary>
            public void Compress(CompressionType compressionVersion, System.IO.Stream uncompressedStream, System.IO.Stream compressedStream) { throw new NotSupportedException(); }
            public CompressionType Decompress(System.IO.Stream compressedStream, System.IO.Stream uncompressedStream) { throw new NotSupportedException(); }
        }

        class AllSane : ISerializationDebugSanityAssertion
        {
            /// <summary>
            /// Every property passes, and no error text is given.
            /// </summary>
            public bool IsPropertySane(INamedProperty namedProperty, out string errorDescription) { errorDescription = null; return true; }
        }

        /// <summary>
        /// The tree covers a string key and an int key, an int array with a negative item, a string
        /// with a comma, a bool and a nested node.
        /// </summary>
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
            // IncludeContentHash adds a content hash to the binary data.
            var data = binary.Serialize(tree, new BinarySerializationParams(selector) { IncludeContentHash = true });
            // Deserialize returns the problems it found, so an empty result means a clean read.
            Assert.Empty(binary.Deserialize(fromBinary, data, GenericModelNodeSelector.InterpretCustomSelector, true, out header));
            Assert.True(tree.Compare(fromBinary, selector));

            var text = new TextSerializer(new App());
            var fromXml = new GenericModelNode(new Key("Session"));
            var xml = text.Serialize(tree, new XmlSerializationParams(selector));
            Assert.Empty(text.Deserialize(fromXml, xml, GenericModelNodeSelector.InterpretCustomSelector, true, out header));
            Assert.True(tree.Compare(fromXml, selector));

            // Changing one value must make Compare fail, which shows that the equality checks
            // above are not always true.
            fromXml.SetProperty(new NamedProperty(PropertyType.Bool, "Done", null, false));
            Assert.False(tree.Compare(fromXml, selector));
        }

        [Fact]
        public void ChangedQuantizedArrayIsSavedWithItsNewValues()
        {
            var selector = GenericModelNodeSelector.Default;
            // The quantized array starts as 0.5 and 0.25.
            var gains = new QuantizedArray<double>(QuantizerType.ZeroOneByteQuantizer.GetQuantizer<double>(), new[] { 0.5, 0.25 });
            var tree = new GenericModelNode(new Key("Fitting"));
            tree.SetProperty(new NamedProperty(PropertyType.QuantizedDoubleArray, "Gains", null, gains));
            var binary = new BinarySerializer(new NoCompression(), new App(), new AllSane());
            // The result of this first save is thrown away. Only the second save matters, because
            // it follows a change to the array.
            binary.Serialize(tree, new BinarySerializationParams(selector));

            // After the first save the first gain becomes 1.0, and that new value must be in the
            // second save.
            gains[0] = 1.0;
            var data = binary.Serialize(tree, new BinarySerializationParams(selector));
            var read = new GenericModelNode(new Key("Fitting"));
            SerializationHeader header;
            Assert.Empty(binary.Deserialize(read, data, GenericModelNodeSelector.InterpretCustomSelector, true, out header));
            Assert.True(tree.Compare(read, selector));
        }

        [Fact]
        public void StringArrayWithAnEmptyItemReadsBackFromXml()
        {
            var selector = GenericModelNodeSelector.Default;
            var tree = new GenericModelNode(new Key("Session"));
            // The empty middle item must read back as an empty item, so the array keeps its three
            // entries.
            tree.SetProperty(new NamedProperty(PropertyType.StringArray, "Comments", null, new[] { "first", "", "third" }));
            var text = new TextSerializer(new App());
            var read = new GenericModelNode(new Key("Session"));
            SerializationHeader header;
            Assert.Empty(text.Deserialize(read, text.Serialize(tree, new XmlSerializationParams(selector)), GenericModelNodeSelector.InterpretCustomSelector, true, out header));
            Assert.True(tree.Compare(read, selector));
        }
    }
}
