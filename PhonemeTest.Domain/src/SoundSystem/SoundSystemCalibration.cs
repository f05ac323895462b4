/*
 * Holds the sounds of a sound-system calibration and writes them as XML. Each sound's own XML is
 * nested inside a Sounds element under a SoundSystemCalibration element.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Domain.SoundSystem
{   
    public class SoundSystemCalibration : EntityBase, ISoundSystemCalibration
    {
        #region Variables

        /// <summary>
        /// Null when the object is built through the protected constructor. The public constructor
        /// copies the given sounds into a new list, so later changes to the source sequence do not
        /// show here.
        /// </summary>
        private readonly List<ISound> _sounds;
        #endregion

        #region Constructors

        protected SoundSystemCalibration()
        { }

        public SoundSystemCalibration(IEnumerable<ISound> sounds)
        {
            Guard.ArgumentNotNull(sounds, "sounds");

            _sounds = new List<ISound>(sounds);
            PropertyChanged.Notify(this, (string)null);
        }

        #endregion

        #region Properties

        public IList<ISound> Sounds
        {
            // Returns the internal list itself, so callers can add or remove sounds directly.
            get { return _sounds; }
        }

        #endregion

        #region ISoundSystemCalibration Members

        /// <summary>
        /// Declared with new, so it hides the event inherited from EntityBase; handlers attached
        /// through this type are separate from the base event.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Overrides

        public override void ReadXml(XmlReader reader)
        {
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SoundSystemCalibration");

            writer.WriteStartElement("Sounds");

            // Each sound must implement IXmlSerializable; otherwise the cast throws
            // InvalidCastException.
            foreach (ISound sound in Sounds)
                ((IXmlSerializable) sound).WriteXml(writer);

            writer.WriteEndElement(); //end sounds

            writer.WriteEndElement(); //end SoundSystemCalibration
        }

        #endregion
    }
}
