/*
 * Defines the plain data classes that record a saved dance video. LitJson turns them into JSON and
 * back: GameDanceVideoSavePopup fills and serializes them, and GameMyVideoItemView parses them
 * again. Field initializers give the values that remain when the JSON lacks a field.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using ZenmeNia;
using UnityEngine;
using LitJson;
using TabTale;


namespace Game
{
    /// <summary>
    /// video 
    /// </summary>
    public class GameVideoData
    {
        public GameCharacterVideoData m_CurCharacterData;
        public GameSceneVideoData m_CurSceneData;
        /// <summary>
        /// Starts true for a fresh record; the list row shows its New badge while this is true and
        /// clears it when the video is played.
        /// </summary>
        public bool m_NewVideo = true;
        /// <summary>
        /// Empty means no preview image, and the list row then skips loading one.
        /// </summary>
        public string m_VideoImagePath = string.Empty;

    }

    /// <summary>
    /// video
    /// </summary>
    public class GameCharacterVideoData
    {
        /// <summary>
        /// The battle role is stored as the opposite of the player's role when the save popup fills
        /// these fields.
        /// </summary>
        public GameRoleID m_CurRoleID;
        public GameRoleID m_CurBattleID;

        public List<string> m_CurPlayerDressData;
        public List<string> m_CurBattleDressData;

        public List<GameCharacterRoleData> m_CurPlayerHomeData;
        public List<GameCharacterRoleData> m_CurBattleHomeData;

        public List<GameCharacterMakeupData> m_CurPlayerMakeupData;
        public List<GameCharacterMakeupData> m_CurBattleMakeupData;

        /// <summary>
        /// The player's hair is kept as a single colour index, while the battle side uses a list.
        /// </summary>
        public int m_CurPlayerHairColorIndex;
        public List<GameCharacterHairData> m_CurBattleHairData;


        public int m_CurPlayerTeamData;
        public int m_CurBattleTeamData;

    }

    /// <summary>
    /// video
    /// </summary>
    public class GameSceneVideoData
    {
        public string m_CurBattleName;

        public bool m_havePickedSong;
        public MusicSongInfo m_PickedSongInfo;
        /// <summary>
        /// Stays 1 when the parsed JSON has no value for this field.
        /// </summary>
        public int m_BattlerMusicIndex = 1;

        public int[] m_CurDanceStageData;

        public List<GameSkillsData> m_CurPlayerSkillData;
        public List<GameSkillsData> m_CurBattleSkillData;

        public List<GameSceneEffectData> m_CurPlayerOneEffectData;
        public List<GameSceneEffectData> m_CurPlayerTwoEffectData;
        public List<GameSceneEffectData> m_CurBattleOneEffectData;
        public List<GameSceneEffectData> m_CurBattleTwoEffectData;

    }

    /// <summary>
    /// Character home data
    /// </summary>
    public class GameCharacterRoleData
    {
        /// <summary>
        /// The parameterless constructor lets JsonMapper create instances while reading saved JSON.
        /// </summary>
        public GameCharacterRoleData()
        {
        }

        public GameCharacterRoleData(GameHomeCategory pCategory, int pIndex)
        {
            m_CurHomeCategory = pCategory;
            m_Index = pIndex;
        }

        public GameHomeCategory m_CurHomeCategory;
        public int m_Index;
    }

    /// <summary>
    /// Character makeup data
    /// </summary>
    public class GameCharacterMakeupData
    {
        /// <summary>
        /// Parameterless constructor for JsonMapper, as in GameCharacterRoleData.
        /// </summary>
        public GameCharacterMakeupData()
        {
        }

        public GameCharacterMakeupData(TallenorMakeupCategory pCategory, int pIndex)
        {
            m_CurMakeupCategory = pCategory;
            m_Index = pIndex;
        }

        public TallenorMakeupCategory m_CurMakeupCategory;
        public int m_Index;
    }

}
