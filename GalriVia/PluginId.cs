/*
 * Gives each plugin a fixed integer identifier. Every value is explicit, so adding or reordering
 * members leaves the existing numbers unchanged.
 */
namespace GalriVia
{
    public enum PluginId
    {
        /// <summary>
        /// Zero is also the default for an unassigned PluginId, so such a value reads as Unknown.
        /// </summary>
        Unknown = 0,

        OBSDanmu = 1,
        TVThanks = 2,
        DanmuMusic = 3,
        Zimu = 4,
        RandomDanmu = 5,

        TimerText = 6,
        Vote = 7,
        Lottery = 8,

        Effect = 9,
        EffectForTelvevio = 10,

        BGM = 11,
        GiftShow = 12,

        SignIn = 13,
        Board = 14,
        Face = 15,
        Clock = 16,
        DonatePot = 17,

        ImagePro = 18,

        /// <summary>
        /// The numbering jumps from 18 to 51, 61, 100, 201, 301 and 1002, and no members sit in the
        /// gaps.
        /// </summary>
        OBSDanmuZenrivoV = 51,

        PandatoolsTVThanks = 61,
        PandatoolsBGM = 62,
        PandatoolsZimu = 63,

        OBSTools = 100,

        CalabashAdv = 201,
        CalabashService = 301,

        TVThanksStudio = 1002,
        BGMStudio = 1011
    }
}
