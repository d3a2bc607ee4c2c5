/*
 * Saves the dance just recorded and plays a short "saved" animation before closing. Init calls
 * Shoot, which takes the capture texture from GameDanceData, writes it to persistent storage under
 * a time-based name and shows it on two RawImages. Once the show animation ends, ShowEffect first
 * calls SaveVideo. SaveVideo builds a GameVideoData from the current role, dress, dance and scene
 * data, turns it into JSON with LitJson and adds it to the ballet or hip-hop list of
 * GameVideoRecordModel. ShowEffect then fires particles and a sound, flies the image toward
 * m_VideoObj while shrinking it, and closes. Shoot must run before SaveVideo, because SaveVideo
 * reads m_SavePath.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceVideoSavePopup : TallenorGenericPopupBase
    {
        [SerializeField]
        RawImage m_VideoCaptureImage;
        [SerializeField]
        RawImage m_VideoCaptureFlyImage;
        [SerializeField]
        ParticleSystem m_Particle;
        [SerializeField]
        Transform m_VideoObj;

        /// <summary>
        /// Stays null when Shoot finds no capture texture; SaveVideo still copies it into the
        /// record's image path.
        /// </summary>
        string m_SavePath;

        /// <summary>
        /// Holds the same Texture2D object as danceData.m_CurVideoImage, a reference rather than a
        /// copy; OnUnRegister destroys it.
        /// </summary>
        Texture2D m_ShotTexture;

        Sprite mSprite;

        [Inject]
        public GameDanceData danceData { get; set; }
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public GameVideoRecordModel recordVideoModel { get; set; }

        /// <summary>
        /// Detaches the textures from both images before the shot texture is destroyed, so neither
        /// RawImage keeps pointing at it.
        /// </summary>
        protected override void OnUnRegister()
        {
            if (m_VideoCaptureImage != null)
            {
                m_VideoCaptureImage.texture = null;
                m_VideoCaptureImage = null;
            }

            if (m_VideoCaptureFlyImage != null)
            {
                m_VideoCaptureFlyImage.texture = null;
                m_VideoCaptureFlyImage = null;
            }

            if (m_ShotTexture != null)
            {
                Destroy(m_ShotTexture);
                m_ShotTexture = null;
            }
            base.OnUnRegister();
        }

        protected override void Init()
        {
            base.Init();
            // Running Shoot during Init fills both images before the popup appears and sets
            // m_SavePath before ShowEffect needs it.
            Shoot();
        }

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            StartCoroutine(ShowEffect());
        }

        /// <summary>
        /// Timeline: save at 0 s, particles and sound at 1.5 s, a 0.5 s fly-and-shrink from 2.0 s,
        /// close at 2.5 s. WaitForSeconds uses scaled time, so this stalls while Time.timeScale is
        /// 0.
        /// </summary>
        IEnumerator ShowEffect()
        {
            SaveVideo();
            yield return new WaitForSeconds(1.5f);
            m_Particle.Play();
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_04);
            yield return new WaitForSeconds(0.5f);
            LeanTween.move(m_VideoCaptureFlyImage.gameObject, m_VideoObj.position, 0.5f);
            LeanTween.scale(m_VideoCaptureFlyImage.gameObject, Vector3.zero, 0.5f);
            yield return new WaitForSeconds(0.5f);
            CloseBtnClick();
        }


        private void Shoot()
        {
            m_ShotTexture = danceData.m_CurVideoImage;
            if (m_ShotTexture != null)
            {
                #region Save Image to Path
                // Time.time gives names such as "PlayerVideoDance_12.5"; two saves at the same
                // Time.time would get the same name.
                m_SavePath = "PlayerVideoDance_" + Time.time.ToString();
                CCShot.SaveTextureToPersistentDataPath(m_ShotTexture, m_SavePath);
                mSprite = CCTool.TextureToSprite(m_ShotTexture);
                m_VideoCaptureImage.texture = m_ShotTexture;
                m_VideoCaptureFlyImage.texture = m_ShotTexture;
                #endregion
            }

        }

        [Inject]
        public TallenorRoleControl roleControl { get; set; }

        private void SaveVideo()
        {
            //获取数据
            GameVideoData MyVideoData = new GameVideoData();
            MyVideoData.m_NewVideo = true;
            MyVideoData.m_VideoImagePath = m_SavePath;

            #region Character Data
            GameCharacterVideoData curCharacterData = new GameCharacterVideoData();
            // The opponent is always the other role: a Ballet player battles HipHop, and any other
            // role is stored as HipHop battling Ballet.
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                curCharacterData.m_CurRoleID = GameRoleID.Ballet;
                curCharacterData.m_CurBattleID = GameRoleID.HipHop;
            }
            else
            {
                curCharacterData.m_CurRoleID = GameRoleID.HipHop;
                curCharacterData.m_CurBattleID = GameRoleID.Ballet;
            }
            string curID = gameGlobalData.m_RoleBaseInfoDic[curCharacterData.m_CurRoleID];
            // The player's dress ids are read from the live main role entity, looked up by the
            // role's id string.
            curCharacterData.m_CurPlayerDressData = roleControl.GetOrCreateMainRole(curID, curID).Dress.GetAllDressIds();
            curCharacterData.m_CurBattleDressData = danceData.m_CurBattleDressData;
            curCharacterData.m_CurPlayerHomeData = gameGlobalData.GetCurRoleHomeData();
            // Only the player's home, makeup and hair are filled here; the battle-side home,
            // makeup and hair fields of GameCharacterVideoData stay unset.
            curCharacterData.m_CurPlayerMakeupData = gameGlobalData.GetCurRoleMakeupData;
            curCharacterData.m_CurPlayerHairColorIndex = gameGlobalData.roleInfos(curCharacterData.m_CurRoleID).hairColorIndex;
            curCharacterData.m_CurPlayerTeamData = gameGlobalData.curRoleInfos.teamIndex;
            curCharacterData.m_CurBattleTeamData = danceData.m_CurBattleTeamIndex;
            MyVideoData.m_CurCharacterData = curCharacterData;
            #endregion

            #region Scene Data
            GameSceneVideoData curSceneData = new GameSceneVideoData();
            curSceneData.m_CurBattleName = danceData.m_CurBattleName;
            curSceneData.m_havePickedSong = danceData.havePickedSong;
            curSceneData.m_PickedSongInfo = danceData.pickedSongInfo;
            curSceneData.m_BattlerMusicIndex = danceData.m_BattlerMusicIndex;
            curSceneData.m_CurDanceStageData = danceData.m_CurDanceStageData;
            curSceneData.m_CurPlayerSkillData = danceData.SelectSkills;
            curSceneData.m_CurBattleSkillData = danceData.m_CurBattleSkillData;
            // Both effect lists are read at indices 0 and 1, so each must hold at least two
            // entries.
            curSceneData.m_CurPlayerOneEffectData = danceData.m_CurPlayerEffectData[0];
            curSceneData.m_CurPlayerTwoEffectData = danceData.m_CurPlayerEffectData[1];
            curSceneData.m_CurBattleOneEffectData = danceData.m_CurBattlerEffectData[0];
            curSceneData.m_CurBattleTwoEffectData = danceData.m_CurBattlerEffectData[1];
            MyVideoData.m_CurSceneData = curSceneData;
            #endregion

            // The JSON is built the same way for both roles; only the target list in the model
            // differs.
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                string balletVideoData = LitJson.JsonMapper.ToJson(MyVideoData);
                recordVideoModel.AddPlayerBalletVideoData(balletVideoData);
            }
            else
            {
                string hiphopVideoData = LitJson.JsonMapper.ToJson(MyVideoData);
                recordVideoModel.AddPlayerHiphopVideoData(hiphopVideoData);
            }
        }
    }
}
