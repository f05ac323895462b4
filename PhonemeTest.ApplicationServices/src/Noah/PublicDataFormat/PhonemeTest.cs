namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.norlebex.com/PhonemeTest")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.norlebex.com/PhonemeTest", IsNullable=false)]
    public class PhonemeTest {
        
        private DetectionMeasurementType[] detectionTestField;
        
        private RecognitionTestType recognitionTestField;
        
        private DistinctionMeasurementType[] distinctionTestField;
        
        private PhonemeConfigurationType[] configurationField;
        
        private int schemaVersionField;
        
        private SaveState saveStateField;
        
        private string uniqueIdField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Measurement", IsNullable=false)]
        public DetectionMeasurementType[] DetectionTest {
            get {
                return this.detectionTestField;
            }
            set {
                this.detectionTestField = value;
            }
        }
        
        public RecognitionTestType RecognitionTest {
            get {
                return this.recognitionTestField;
            }
            set {
                this.recognitionTestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Measurement", IsNullable=false)]
        public DistinctionMeasurementType[] DistinctionTest {
            get {
                return this.distinctionTestField;
            }
            set {
                this.distinctionTestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("PhonemeConfiguration", IsNullable=false)]
        public PhonemeConfigurationType[] Configuration {
            get {
                return this.configurationField;
            }
            set {
                this.configurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int schemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SaveState saveState {
            get {
                return this.saveStateField;
            }
            set {
                this.saveStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uniqueId {
            get {
                return this.uniqueIdField;
            }
            set {
                this.uniqueIdField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
    public class DetectionMeasurementType {
        
        private PhonemeType phonemeField;
        
        private DetectionTerminationType terminationField;
        
        private int thresholdSplField;
        
        public PhonemeType Phoneme {
            get {
                return this.phonemeField;
            }
            set {
                this.phonemeField = value;
            }
        }
        
        public DetectionTerminationType Termination {
            get {
                return this.terminationField;
            }
            set {
                this.terminationField = value;
            }
        }
        
        public int ThresholdSpl {
            get {
                return this.thresholdSplField;
            }
            set {
                this.thresholdSplField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
    public class LevelInfoType {
        
        private int minField;
        
        private int maxField;
        
        public int Min {
            get {
                return this.minField;
            }
            set {
                this.minField = value;
            }
        }
        
        public int Max {
            get {
                return this.maxField;
            }
            set {
                this.maxField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
    public class PhonemeConfigurationType {
        
        private PhonemeType phonemeField;
        
        private int splOffsetField;
        
        private LevelInfoType loudLevelInfoField;
        
        private LevelInfoType moderateLevelInfoField;
        
        private LevelInfoType softLevelInfoField;
        
        public PhonemeType Phoneme {
            get {
                return this.phonemeField;
            }
            set {
                this.phonemeField = value;
            }
        }
        
        public int SplOffset {
            get {
                return this.splOffsetField;
            }
            set {
                this.splOffsetField = value;
            }
        }
        
        public LevelInfoType LoudLevelInfo {
            get {
                return this.loudLevelInfoField;
            }
            set {
                this.loudLevelInfoField = value;
            }
        }
        
        public LevelInfoType ModerateLevelInfo {
            get {
                return this.moderateLevelInfoField;
            }
            set {
                this.moderateLevelInfoField = value;
            }
        }
        
        public LevelInfoType SoftLevelInfo {
            get {
                return this.softLevelInfoField;
            }
            set {
                this.softLevelInfoField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
    public class DistinctionMeasurementType {
        
        private PhonemeType carrierPhonemeField;
        
        private PhonemeType testPhonemeField;
        
        private int failuresField;
        
        private int successesField;
        
        public PhonemeType CarrierPhoneme {
            get {
                return this.carrierPhonemeField;
            }
            set {
                this.carrierPhonemeField = value;
            }
        }
        
        public PhonemeType TestPhoneme {
            get {
                return this.testPhonemeField;
            }
            set {
                this.testPhonemeField = value;
            }
        }
        
        public int Failures {
            get {
                return this.failuresField;
            }
            set {
                this.failuresField = value;
            }
        }
        
        public int Successes {
            get {
                return this.successesField;
            }
            set {
                this.successesField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
    public class ConfusionMatrixEntryType {
        
        private LogatomType columnField;
        
        private LogatomType rowField;
        
        private int valueField;
        
        public LogatomType Column {
            get {
                return this.columnField;
            }
            set {
                this.columnField = value;
            }
        }
        
        public LogatomType Row {
            get {
                return this.rowField;
            }
            set {
                this.rowField = value;
            }
        }
        
        public int Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
    public class RecognitionMeasurementType {
        
        private LogatomType logatomField;
        
        private RecognitionTerminationType terminationField;
        
        private int thresholdSplField;
        
        public LogatomType Logatom {
            get {
                return this.logatomField;
            }
            set {
                this.logatomField = value;
            }
        }
        
        public RecognitionTerminationType Termination {
            get {
                return this.terminationField;
            }
            set {
                this.terminationField = value;
            }
        }
        
        public int ThresholdSpl {
            get {
                return this.thresholdSplField;
            }
            set {
                this.thresholdSplField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
    public class RecognitionTestType {
        
        private RecognitionMeasurementType[] measurementField;
        
        private ConfusionMatrixEntryType[] confusionMatrixEntryField;
        
        [System.Xml.Serialization.XmlElementAttribute("Measurement")]
        public RecognitionMeasurementType[] Measurement {
            get {
                return this.measurementField;
            }
            set {
                this.measurementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ConfusionMatrixEntry")]
        public ConfusionMatrixEntryType[] ConfusionMatrixEntry {
            get {
                return this.confusionMatrixEntryField;
            }
            set {
                this.confusionMatrixEntryField = value;
            }
        }
    }
}
