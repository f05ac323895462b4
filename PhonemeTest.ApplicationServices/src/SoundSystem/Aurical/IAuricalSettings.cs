/*
 * Holds settings for enabling, volume and the left and right outputs, exposes whether the service
 * is initialized, and declares two availability events. The enums below list the selectable
 * outputs for each side.
 */
using System;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    public interface IAuricalSettings
    {
        Boolean IsEnabled { get; set; }
        Double AuricalVolume { get; set; }
        OutputTypeLeft AuricalOutputTypeLeft { get; set; }
        OutputTypeRight AuricalOutputTypeRight { get; set; }
        void SaveAuricalSettings();
        void ReadAuricalSettings();

        Boolean IsAuricalServiceInitialized { get; }
        event EventHandler AuricalAvailableEvent;
        event EventHandler AuricalNotAvailableEvent;
    }

    public enum OutputTypeLeft {
        BoneConductor = 0,
        LeftPhones = 1,
        LeftLineOutput = 2,
        LeftInsertPhone = 3,
        LeftMEInsertPhone = 4,
        PowerAmpBuildIn = 5,
        PowerAmpFreeField = 6,
        IPSI = 10,
        /// <summary>
        /// Left1or2 and Left2 have no explicit values, so they take 11 and 12, counting on from
        /// IPSI = 10.
        /// </summary>
        Left1or2,
        Left2,
    }

    public enum OutputTypeRight {
        BoneConductor = 0,
        RightPhones = 1,
        RightLineOutput = 2,
        RightInsertPhone = 3,
        RightMEInsertPhone = 4,
        TeleCoil = 5,
        IPSI = 10,
        /// <summary>
        /// Right2 is implicitly 11. Value 5 means PowerAmpBuildIn on the left but TeleCoil on the
        /// right, so casting one enum to the other by number changes the meaning.
        /// </summary>
        Right2,
    }
}
