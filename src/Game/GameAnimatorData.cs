/*
 * Holds a fixed catalogue of animation entries, one public field per entry, covering dress-up,
 * clinic, face, crew, gym, dance-match and intro groups. Each field is set by a field initializer
 * that calls a CCAnimationData or GameAnimationDataModel constructor with literal strings and a
 * Unity WrapMode. Every GameAnimatorData instance therefore builds its own complete set of objects
 * when it is created, in declaration order, before any constructor body runs. Nothing in the class
 * reads, chooses among or changes the entries, so callers read the fields by name. The fields are
 * public and not readonly, so any holder of an instance can replace an entry at run time.
 */
namespace Game
{
    using System.Runtime.CompilerServices;
    using UnityEngine;

    /// <summary>
    /// The class has no constructor, methods or static members. The compiler-supplied parameterless
    /// constructor runs the 209 field initializers below, so new GameAnimatorData() is the only
    /// setup step. The fields are instance fields, so two GameAnimatorData instances never share an
    /// entry object, and a change made through one instance is not seen through the other.
    /// </summary>
    public class GameAnimatorData
    {
        /// <summary>
        /// Here CCAnimationData takes three arguments: a first string, a second string and a
        /// WrapMode. This field and the next both pass the same first string, "com_standby", with
        /// string.Empty as the second, so the ballet and hiphop idle entries differ only in which
        /// field holds them.
        /// </summary>
        public CCAnimationData CA_Dressup_Ballet_Idle = new CCAnimationData("com_standby", string.Empty, WrapMode.Once);
        public CCAnimationData CA_Dressup_Hiphop_Idle = new CCAnimationData("com_standby", string.Empty, WrapMode.Once);
        /// <summary>
        /// Pose entries pair a "com_pose" first string with a second string under "voice/". Across
        /// the dress-up group, ballet voice paths start with "player04@" after the slash and hiphop
        /// voice paths start with "player01@". Ballet has one pose entry and hiphop has three,
        /// Pose01 to Pose03.
        /// </summary>
        public CCAnimationData CA_Dressup_Ballet_Pose01 = new CCAnimationData("com_pose01", "voice/player04@com_pose01", WrapMode.Once);
        public CCAnimationData CA_Dressup_Hiphop_Pose01 = new CCAnimationData("com_pose01", "voice/player01@du_head", WrapMode.Once);
        public CCAnimationData CA_Dressup_Hiphop_Pose02 = new CCAnimationData("com_pose02", "voice/player01@du_jacket", WrapMode.Once);
        public CCAnimationData CA_Dressup_Hiphop_Pose03 = new CCAnimationData("com_pose03", "voice/player01@com_pose03", WrapMode.Once);
        /// <summary>
        /// The Unlike and Like pairs share their first string across ballet and hiphop
        /// ("du_not_satisfied", "du_satisfied"). Within each pair only the voice prefix differs,
        /// for example "voice/player04@du_satisfied" against "voice/player01@du_satisfied".
        /// </summary>
        public CCAnimationData CA_Dressup_Ballet_Unlike = new CCAnimationData("du_not_satisfied", "voice/player04@du_not_satisfied", WrapMode.Once);
        public CCAnimationData CA_Dressup_Hiphop_Unlike = new CCAnimationData("du_not_satisfied", "voice/player01@du_not_satisfied", WrapMode.Once);
        public CCAnimationData CA_Dressup_Ballet_Like = new CCAnimationData("du_satisfied", "voice/player04@du_satisfied", WrapMode.Once);
        public CCAnimationData CA_Dressup_Hiphop_Like = new CCAnimationData("du_satisfied", "voice/player01@du_satisfied", WrapMode.Once);
        /// <summary>
        /// Ballet garment fields Head, Top and Bottom map to "du_head", "du_skirt" and "du_shoes".
        /// The hiphop fields with the same suffixes map to "du_head", "du_jacket" and "du_pants".
        /// So the same field suffix leads to a different first string for each style.
        /// </summary>
        public CCAnimationData CA_Dressup_Ballet_Head = new CCAnimationData("du_head", "voice/player04@du_head", WrapMode.Once);
        /// <summary>
        /// Hiphop Head passes string.Empty as its second argument, unlike the ballet Head just
        /// above, which passes a voice path.
        /// </summary>
        public CCAnimationData CA_Dressup_Hiphop_Head = new CCAnimationData("du_head", string.Empty, WrapMode.Once);
        public CCAnimationData CA_Dressup_Hiphop_Top = new CCAnimationData("du_jacket", "voice/player01@du_head", WrapMode.Once);
        public CCAnimationData CA_Dressup_Hiphop_Bottom = new CCAnimationData("du_pants", "voice/player01@du_pants", WrapMode.Once);
        public CCAnimationData CA_Dressup_Ballet_Top = new CCAnimationData("du_skirt", "voice/player04@du_skirt", WrapMode.Once);
        public CCAnimationData CA_Dressup_Ballet_Bottom = new CCAnimationData("du_shoes", "voice/player04@du_shoes", WrapMode.Once);
        /// <summary>
        /// Clinic entries use first strings prefixed "clinic_". This entry's companion on the next
        /// line is the only clinic entry built with WrapMode.Loop; all the others pass
        /// WrapMode.Once.
        /// </summary>
        public CCAnimationData CA_Hospital_shengli = new CCAnimationData("clinic_shengli", "voice/girl_cured", WrapMode.Once);
        /// <summary>
        /// WrapMode.Loop is the Unity value that restarts a clip from its start each time it
        /// reaches the end. Entries built with it keep repeating, whereas Once entries end after a
        /// single pass.
        /// </summary>
        public CCAnimationData CA_Hospital_shengli_Loop = new CCAnimationData("clinic_shengli_loop", string.Empty, WrapMode.Loop);
        public CCAnimationData CA_Hospital_penwu = new CCAnimationData("clinic_penwu", "girl_spray", WrapMode.Once);
        /// <summary>
        /// The two standby entries differ only in the trailing digits of the first string,
        /// "clinic_standby01" and "clinic_standby02". The field names keep the spelling stabdby as
        /// written, so references must use that exact spelling.
        /// </summary>
        public CCAnimationData CA_Hospital_stabdby01 = new CCAnimationData("clinic_standby01", string.Empty, WrapMode.Once);
        public CCAnimationData CA_Hospital_stabdby02 = new CCAnimationData("clinic_standby02", string.Empty, WrapMode.Once);
        /// <summary>
        /// chiyao, icebag and dazhen each carry a second string under "voice/girl_". thermometer,
        /// smile and echometer pass string.Empty instead.
        /// </summary>
        public CCAnimationData CA_Hospital_chiyao = new CCAnimationData("clinic_chiyao", "voice/girl_medicine", WrapMode.Once);
        public CCAnimationData CA_Hospital_thermometer = new CCAnimationData("clinic_thermometer", string.Empty, WrapMode.Once);
        public CCAnimationData CA_Hospital_smile = new CCAnimationData("clinic_smile", string.Empty, WrapMode.Once);
        public CCAnimationData CA_Hospital_echometer = new CCAnimationData("clinic_echometer", string.Empty, WrapMode.Once);
        public CCAnimationData CA_Hospital_icebag = new CCAnimationData("clinic_icebag", "voice/girl_icebag", WrapMode.Once);
        public CCAnimationData CA_Hospital_dazhen = new CCAnimationData("clinic_dazhen", "voice/girl_ injection", WrapMode.Once);
        /// <summary>
        /// Face entries use first strings starting with "face_" or "eyelash_" and all pass
        /// WrapMode.Once. The three expression entries have distinct first strings,
        /// "face_expression01" to "face_expression03", but all three pass the same second string,
        /// "voice/face_expression01".
        /// </summary>
        public CCAnimationData Face_Expression01 = new CCAnimationData("face_expression01", "voice/face_expression01", WrapMode.Once);
        public CCAnimationData Face_Expression02 = new CCAnimationData("face_expression02", "voice/face_expression01", WrapMode.Once);
        public CCAnimationData Face_Expression03 = new CCAnimationData("face_expression03", "voice/face_expression01", WrapMode.Once);
        /// <summary>
        /// Some face entries take their second string from "sound_effect/" and others from
        /// "voice/". Several of these are numeric-looking names, such as "sound_effect/2.24" and
        /// "voice/2.27". They are path text to keep verbatim, not numbers.
        /// </summary>
        public CCAnimationData Face_happylook = new CCAnimationData("face_happylook", "sound_effect/2.24", WrapMode.Once);
        public CCAnimationData Face_hi = new CCAnimationData("face_hi", "sound_effect/2.25", WrapMode.Once);
        public CCAnimationData Face_look = new CCAnimationData("face_look", string.Empty, WrapMode.Once);
        public CCAnimationData Face_no = new CCAnimationData("face_no", "voice/2.27", WrapMode.Once);
        public CCAnimationData Face_nod = new CCAnimationData("face_nod", string.Empty, WrapMode.Once);
        public CCAnimationData Face_closeeye = new CCAnimationData("face_closeeye", string.Empty, WrapMode.Once);
        public CCAnimationData Face_openeye = new CCAnimationData("face_openeye", string.Empty, WrapMode.Once);
        /// <summary>
        /// Face_pain and Face_perfume use voice paths without the "face_" prefix, "voice/pain" and
        /// "voice/perfume". Face_zhengmian further down uses the numeric-looking path "voice/2.08".
        /// </summary>
        public CCAnimationData Face_pain = new CCAnimationData("face_pain", "voice/pain", WrapMode.Once);
        public CCAnimationData Face_perfume = new CCAnimationData("face_perfume", "voice/perfume", WrapMode.Once);
        public CCAnimationData Face_sing = new CCAnimationData("face_sing", string.Empty, WrapMode.Once);
        public CCAnimationData Face_standby = new CCAnimationData("face_standby", string.Empty, WrapMode.Once);
        public CCAnimationData Face_stop = new CCAnimationData("face_stop", string.Empty, WrapMode.Once);
        public CCAnimationData Face_zhengmian = new CCAnimationData("face_zhengmian", "voice/2.08", WrapMode.Once);
        /// <summary>
        /// The eyelash first strings end in "_start" while the field names leave it out:
        /// Face_eyelash_left maps to "eyelash_left_start" and Face_eyelash_right to
        /// "eyelash_right_start".
        /// </summary>
        public CCAnimationData Face_eyelash_left = new CCAnimationData("eyelash_left_start", string.Empty, WrapMode.Once);
        public CCAnimationData Face_eyelash_right = new CCAnimationData("eyelash_right_start", string.Empty, WrapMode.Once);
        /// <summary>
        /// The crew groups all draw on six first strings of the form "main_scene_group_" followed
        /// by standby, pose1 or pose2, then left or right. The hiphop, boy and ballet groups each
        /// hold six fields built from those same six strings, every one with string.Empty and
        /// WrapMode.Once.
        /// </summary>
        public CCAnimationData crew_hiphop_idle_left = new CCAnimationData("main_scene_group_standby_left", string.Empty, WrapMode.Once);
        public CCAnimationData crew_hiphop_idle_right = new CCAnimationData("main_scene_group_standby_right", string.Empty, WrapMode.Once);
        public CCAnimationData crew_hiphop_pose_left_001 = new CCAnimationData("main_scene_group_pose1_left", string.Empty, WrapMode.Once);
        public CCAnimationData crew_hiphop_pose_right_001 = new CCAnimationData("main_scene_group_pose1_right", string.Empty, WrapMode.Once);
        public CCAnimationData crew_hiphop_pose_left_002 = new CCAnimationData("main_scene_group_pose2_left", string.Empty, WrapMode.Once);
        public CCAnimationData crew_hiphop_pose_right_002 = new CCAnimationData("main_scene_group_pose2_right", string.Empty, WrapMode.Once);
        /// <summary>
        /// The crew_boy fields pass exactly the same arguments as the crew_hiphop fields above, in
        /// the same order. Each field still gets its own object, so editing the object behind
        /// crew_boy_idle_left leaves crew_hiphop_idle_left unchanged.
        /// </summary>
        public CCAnimationData crew_boy_idle_left = new CCAnimationData("main_scene_group_standby_left", string.Empty, WrapMode.Once);
        public CCAnimationData crew_boy_idle_right = new CCAnimationData("main_scene_group_standby_right", string.Empty, WrapMode.Once);
        public CCAnimationData crew_boy_pose_left_001 = new CCAnimationData("main_scene_group_pose1_left", string.Empty, WrapMode.Once);
        public CCAnimationData crew_boy_pose_right_001 = new CCAnimationData("main_scene_group_pose1_right", string.Empty, WrapMode.Once);
        public CCAnimationData crew_boy_pose_left_002 = new CCAnimationData("main_scene_group_pose2_left", string.Empty, WrapMode.Once);
        public CCAnimationData crew_boy_pose_right_002 = new CCAnimationData("main_scene_group_pose2_right", string.Empty, WrapMode.Once);
        public CCAnimationData crew_ballet_idle_right = new CCAnimationData("main_scene_group_standby_left", string.Empty, WrapMode.Once);
        public CCAnimationData crew_ballet_idle_left = new CCAnimationData("main_scene_group_standby_right", string.Empty, WrapMode.Once);
        public CCAnimationData crew_ballet_pose_right_001 = new CCAnimationData("main_scene_group_pose1_left", string.Empty, WrapMode.Once);
        public CCAnimationData crew_ballet_pose_left_001 = new CCAnimationData("main_scene_group_pose1_right", string.Empty, WrapMode.Once);
        public CCAnimationData crew_ballet_pose_right_002 = new CCAnimationData("main_scene_group_pose2_left", string.Empty, WrapMode.Once);
        public CCAnimationData crew_ballet_pose_left_002 = new CCAnimationData("main_scene_group_pose2_right", string.Empty, WrapMode.Once);
        /// <summary>
        /// The replace_ entries are GameAnimationDataModel objects built with two constructor
        /// shapes. replace_idle uses a three-argument form (string, string, WrapMode), like
        /// CCAnimationData. replace_pose1 and replace_pose2 use a four-argument form with an extra
        /// leading string.
        /// </summary>
        public GameAnimationDataModel replace_idle = new GameAnimationDataModel("com_standby", string.Empty, WrapMode.Once);
        /// <summary>
        /// In the four-argument form, the first string here is the second string with "player01@"
        /// in front, for example "player01@du_jacket" and "du_jacket". The third argument is
        /// string.Empty for both replace poses.
        /// </summary>
        public GameAnimationDataModel replace_pose1 = new GameAnimationDataModel("player01@du_jacket", "du_jacket", string.Empty, WrapMode.Once);
        public GameAnimationDataModel replace_pose2 = new GameAnimationDataModel("player01@du_pants", "du_pants", string.Empty, WrapMode.Once);
        /// <summary>
        /// Gym hiphop jumps pair a "gym_jumpNN" first string with a matching
        /// "voice/player01@gym_jumpNN" path. For example, jump001 uses "gym_jump01" and
        /// "voice/player01@gym_jump01", and so on up to 003. The field suffix has three digits
        /// while the strings have two.
        /// </summary>
        public CCAnimationData gym_hiphop_jump001 = new CCAnimationData("gym_jump01", "voice/player01@gym_jump01", WrapMode.Once);
        public CCAnimationData gym_hiphop_jump002 = new CCAnimationData("gym_jump02", "voice/player01@gym_jump02", WrapMode.Once);
        public CCAnimationData gym_hiphop_jump003 = new CCAnimationData("gym_jump03", "voice/player01@gym_jump03", WrapMode.Once);
        public CCAnimationData gym_hiphop_zhuanshen = new CCAnimationData("gym_zhuanshen", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_huishen = new CCAnimationData("gym_huishen", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_fall = new CCAnimationData("gym_fall", string.Empty, WrapMode.Once);
        /// <summary>
        /// The rotate and balance entries use first strings without a "gym_" prefix: "rotate_001"
        /// to "rotate_006" and "balance_001" to "balance_004". Each matches the three-digit suffix
        /// of its field name, and all pass string.Empty.
        /// </summary>
        public CCAnimationData gym_hiphop_rotate_001 = new CCAnimationData("rotate_001", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_rotate_002 = new CCAnimationData("rotate_002", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_rotate_003 = new CCAnimationData("rotate_003", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_rotate_004 = new CCAnimationData("rotate_004", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_rotate_005 = new CCAnimationData("rotate_005", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_rotate_006 = new CCAnimationData("rotate_006", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_balance_001 = new CCAnimationData("balance_001", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_balance_002 = new CCAnimationData("balance_002", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_balance_003 = new CCAnimationData("balance_003", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_balance_004 = new CCAnimationData("balance_004", string.Empty, WrapMode.Once);
        public CCAnimationData gym_hiphop_win = new CCAnimationData("gym_win", string.Empty, WrapMode.Once);
        /// <summary>
        /// gym_hiphop_standby is the only gym entry built with WrapMode.Loop. Every other gym
        /// entry, hiphop or ballet, passes WrapMode.Once.
        /// </summary>
        public CCAnimationData gym_hiphop_standby = new CCAnimationData("gym_standby", string.Empty, WrapMode.Loop);
        /// <summary>
        /// Ballet gym entries reuse several hiphop gym first strings, such as "gym_jump01",
        /// "gym_fall" and "rotate_001". They pair them with "voice/ballet@" paths or string.Empty.
        /// Ballet has three rotate entries plus "gym_rotate_error", which has no hiphop
        /// counterpart.
        /// </summary>
        public CCAnimationData gym_ballet_jump001 = new CCAnimationData("gym_jump01", "voice/ballet@gym_jumping", WrapMode.Once);
        public CCAnimationData gym_ballet_jump002 = new CCAnimationData("gym_jump02", string.Empty, WrapMode.Once);
        public CCAnimationData gym_ballet_jumpfall = new CCAnimationData("gym_fall", "voice/ballet@gym_jumping_false", WrapMode.Once);
        public CCAnimationData gym_ballet_rotate001 = new CCAnimationData("rotate_001", string.Empty, WrapMode.Once);
        public CCAnimationData gym_ballet_rotate002 = new CCAnimationData("rotate_002", string.Empty, WrapMode.Once);
        public CCAnimationData gym_ballet_rotate003 = new CCAnimationData("rotate_003", string.Empty, WrapMode.Once);
        public CCAnimationData gym_ballet_rotate_error = new CCAnimationData("gym_rotate_error", string.Empty, WrapMode.Once);
        /// <summary>
        /// The ballet balance entries map 001, 002 and 003 to "gym_ballet_start", "gym_ballet_loop"
        /// and "gym_ballet_end". The field number follows the start, loop, end order spelled out in
        /// the strings.
        /// </summary>
        public CCAnimationData gym_ballet_balance_001 = new CCAnimationData("gym_ballet_start", string.Empty, WrapMode.Once);
        public CCAnimationData gym_ballet_balance_002 = new CCAnimationData("gym_ballet_loop", string.Empty, WrapMode.Once);
        public CCAnimationData gym_ballet_balance_003 = new CCAnimationData("gym_ballet_end", string.Empty, WrapMode.Once);
        /// <summary>
        /// Every dance-match entry is a GameAnimationDataModel. Standby and Walk use the
        /// three-argument form and are the only two in the dance group with WrapMode.Loop.
        /// </summary>
        public GameAnimationDataModel CA_Dance_Standby = new GameAnimationDataModel("match_standby01", string.Empty, WrapMode.Loop);
        public GameAnimationDataModel CA_Dance_Walk = new GameAnimationDataModel("dance_walk", string.Empty, WrapMode.Loop);
        /// <summary>
        /// Ballet dance entries 01 to 20 use the four-argument form, with the first string equal to
        /// "player04@" plus the second. For example, CA_Dance_Ballet_07 gives "player04@dance_007"
        /// and "dance_007", with string.Empty third and WrapMode.Once.
        /// </summary>
        public GameAnimationDataModel CA_Dance_Ballet_01 = new GameAnimationDataModel("player04@dance_001", "dance_001", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_02 = new GameAnimationDataModel("player04@dance_002", "dance_002", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_03 = new GameAnimationDataModel("player04@dance_003", "dance_003", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_04 = new GameAnimationDataModel("player04@dance_004", "dance_004", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_05 = new GameAnimationDataModel("player04@dance_005", "dance_005", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_06 = new GameAnimationDataModel("player04@dance_006", "dance_006", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_07 = new GameAnimationDataModel("player04@dance_007", "dance_007", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_08 = new GameAnimationDataModel("player04@dance_008", "dance_008", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_09 = new GameAnimationDataModel("player04@dance_009", "dance_009", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_10 = new GameAnimationDataModel("player04@dance_010", "dance_010", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_11 = new GameAnimationDataModel("player04@dance_011", "dance_011", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_12 = new GameAnimationDataModel("player04@dance_012", "dance_012", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_13 = new GameAnimationDataModel("player04@dance_013", "dance_013", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_14 = new GameAnimationDataModel("player04@dance_014", "dance_014", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_15 = new GameAnimationDataModel("player04@dance_015", "dance_015", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_16 = new GameAnimationDataModel("player04@dance_016", "dance_016", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_17 = new GameAnimationDataModel("player04@dance_017", "dance_017", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_18 = new GameAnimationDataModel("player04@dance_018", "dance_018", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_19 = new GameAnimationDataModel("player04@dance_019", "dance_019", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_Ballet_20 = new GameAnimationDataModel("player04@dance_020", "dance_020", string.Empty, WrapMode.Once);
        /// <summary>
        /// The hiphop girls series has 17 entries: 01, 02_a, 02_b, then 03 to 16. Each first string
        /// is "player01@" plus the second. Step 02 is split into "_a" and "_b" variants, so there
        /// is no plain CA_Dance_HiphopGirls_02 field.
        /// </summary>
        public GameAnimationDataModel CA_Dance_HiphopGirls_01 = new GameAnimationDataModel("player01@dance_001", "dance_001", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_02_a = new GameAnimationDataModel("player01@dance_002_a", "dance_002_a", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_02_b = new GameAnimationDataModel("player01@dance_002_b", "dance_002_b", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_03 = new GameAnimationDataModel("player01@dance_003", "dance_003", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_04 = new GameAnimationDataModel("player01@dance_004", "dance_004", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_05 = new GameAnimationDataModel("player01@dance_005", "dance_005", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_06 = new GameAnimationDataModel("player01@dance_006", "dance_006", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_07 = new GameAnimationDataModel("player01@dance_007", "dance_007", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_08 = new GameAnimationDataModel("player01@dance_008", "dance_008", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_09 = new GameAnimationDataModel("player01@dance_009", "dance_009", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_10 = new GameAnimationDataModel("player01@dance_010", "dance_010", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_11 = new GameAnimationDataModel("player01@dance_011", "dance_011", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_12 = new GameAnimationDataModel("player01@dance_012", "dance_012", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_13 = new GameAnimationDataModel("player01@dance_013", "dance_013", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_14 = new GameAnimationDataModel("player01@dance_014", "dance_014", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_15 = new GameAnimationDataModel("player01@dance_015", "dance_015", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls_16 = new GameAnimationDataModel("player01@dance_016", "dance_016", string.Empty, WrapMode.Once);
        /// <summary>
        /// The hiphop boy series has the same 17-entry layout, including 02_a and 02_b, with the
        /// "player02@" prefix. Its second strings match the girls' exactly, for example
        /// "dance_002_a"; only the first strings differ.
        /// </summary>
        public GameAnimationDataModel CA_Dance_HiphopBoy_01 = new GameAnimationDataModel("player02@dance_001", "dance_001", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_02_a = new GameAnimationDataModel("player02@dance_002_a", "dance_002_a", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_02_b = new GameAnimationDataModel("player02@dance_002_b", "dance_002_b", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_03 = new GameAnimationDataModel("player02@dance_003", "dance_003", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_04 = new GameAnimationDataModel("player02@dance_004", "dance_004", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_05 = new GameAnimationDataModel("player02@dance_005", "dance_005", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_06 = new GameAnimationDataModel("player02@dance_006", "dance_006", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_07 = new GameAnimationDataModel("player02@dance_007", "dance_007", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_08 = new GameAnimationDataModel("player02@dance_008", "dance_008", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_09 = new GameAnimationDataModel("player02@dance_009", "dance_009", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_10 = new GameAnimationDataModel("player02@dance_010", "dance_010", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_11 = new GameAnimationDataModel("player02@dance_011", "dance_011", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_12 = new GameAnimationDataModel("player02@dance_012", "dance_012", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_13 = new GameAnimationDataModel("player02@dance_013", "dance_013", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_14 = new GameAnimationDataModel("player02@dance_014", "dance_014", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_15 = new GameAnimationDataModel("player02@dance_015", "dance_015", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy_16 = new GameAnimationDataModel("player02@dance_016", "dance_016", string.Empty, WrapMode.Once);
        /// <summary>
        /// Combination entries pair a player prefix with a combination second string. On the hiphop
        /// side, player01 gets "dance_combination", while player03 and player02 each get both a
        /// "dance_combination_left" and a "dance_combination_right" entry. On the ballet side,
        /// player04, player05 and player06 all use "dance_combination".
        /// </summary>
        public GameAnimationDataModel CA_Dance_HiphopGirls01_Combination = new GameAnimationDataModel("player01@dance_combination", "dance_combination", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls02_Combination = new GameAnimationDataModel("player03@dance_combination_left", "dance_combination_left", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopGirls03_Combination = new GameAnimationDataModel("player03@dance_combination_right", "dance_combination_right", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy02_Combination = new GameAnimationDataModel("player02@dance_combination_left", "dance_combination_left", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_HiphopBoy03_Combination = new GameAnimationDataModel("player02@dance_combination_right", "dance_combination_right", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet_Combination = new GameAnimationDataModel("player04@dance_combination", "dance_combination", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet01_Combination = new GameAnimationDataModel("player05@dance_combination", "dance_combination", string.Empty, WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet02_Combination = new GameAnimationDataModel("player06@dance_combination", "dance_combination", string.Empty, WrapMode.Once);
        /// <summary>
        /// Provocation entries are the first dance entries whose third argument is a voice path
        /// rather than string.Empty. In the ballet and hiphop sets they cycle through three paths
        /// in this order: "voice/player@salon_mirror_01", "voice/player01@du_not_satisfied", then
        /// "voice/player01@main_scene_group_pose1_left".
        /// </summary>
        public GameAnimationDataModel CA_Dance_ballet_Provocation01 = new GameAnimationDataModel("player04@match_provocation01", "match_provocation01", "voice/player@salon_mirror_01", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet_Provocation02 = new GameAnimationDataModel("player04@match_provocation02", "match_provocation02", "voice/player01@du_not_satisfied", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet_Provocation03 = new GameAnimationDataModel("player04@match_provocation03", "match_provocation03", "voice/player01@main_scene_group_pose1_left", WrapMode.Once);
        /// <summary>
        /// From Provocation04 on, every entry passes the same first string,
        /// "player04@match_provocation". Only the second string changes: "match_provocation",
        /// "match_provocation0", "match_provocation1". For these entries the first string is
        /// therefore not the prefix plus the second.
        /// </summary>
        public GameAnimationDataModel CA_Dance_ballet_Provocation04 = new GameAnimationDataModel("player04@match_provocation", "match_provocation", "voice/player@salon_mirror_01", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet_Provocation05 = new GameAnimationDataModel("player04@match_provocation", "match_provocation0", "voice/player01@du_not_satisfied", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet_Provocation06 = new GameAnimationDataModel("player04@match_provocation", "match_provocation1", "voice/player01@main_scene_group_pose1_left", WrapMode.Once);
        /// <summary>
        /// The hiphop set follows the ballet layout with the "player01@" prefix. It adds a seventh
        /// entry, Provocation07, with second string "match_provocation2", which restarts the
        /// three-path voice cycle.
        /// </summary>
        public GameAnimationDataModel CA_Dance_hiphop_Provocation01 = new GameAnimationDataModel("player01@match_provocation01", "match_provocation01", "voice/player@salon_mirror_01", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop_Provocation02 = new GameAnimationDataModel("player01@match_provocation02", "match_provocation02", "voice/player01@du_not_satisfied", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop_Provocation03 = new GameAnimationDataModel("player01@match_provocation03", "match_provocation03", "voice/player01@main_scene_group_pose1_left", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop_Provocation04 = new GameAnimationDataModel("player01@match_provocation", "match_provocation", "voice/player@salon_mirror_01", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop_Provocation05 = new GameAnimationDataModel("player01@match_provocation", "match_provocation0", "voice/player01@du_not_satisfied", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop_Provocation06 = new GameAnimationDataModel("player01@match_provocation", "match_provocation1", "voice/player01@main_scene_group_pose1_left", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop_Provocation07 = new GameAnimationDataModel("player01@match_provocation", "match_provocation2", "voice/player@salon_mirror_01", WrapMode.Once);
        /// <summary>
        /// The hiphopboy provocations use the "player02@" prefix and the same seven second strings
        /// as the hiphop set. All seven pass one third argument,
        /// "voice/player02@main_scene_group_pose2_right".
        /// </summary>
        public GameAnimationDataModel CA_Dance_hiphopboy_Provocation01 = new GameAnimationDataModel("player02@match_provocation01", "match_provocation01", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphopboy_Provocation02 = new GameAnimationDataModel("player02@match_provocation02", "match_provocation02", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphopboy_Provocation03 = new GameAnimationDataModel("player02@match_provocation03", "match_provocation03", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphopboy_Provocation04 = new GameAnimationDataModel("player02@match_provocation", "match_provocation", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphopboy_Provocation05 = new GameAnimationDataModel("player02@match_provocation", "match_provocation0", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphopboy_Provocation06 = new GameAnimationDataModel("player02@match_provocation", "match_provocation1", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphopboy_Provocation07 = new GameAnimationDataModel("player02@match_provocation", "match_provocation2", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        /// <summary>
        /// Ballet and hiphop entrances are numbered 01 to 03, with second strings
        /// "dance_entrance01" to "dance_entrance03". Their third arguments follow the same
        /// three-path voice cycle as the provocations.
        /// </summary>
        public GameAnimationDataModel CA_Dance_ballet_Entrance01 = new GameAnimationDataModel("player04@dance_entrance01", "dance_entrance01", "voice/player@salon_mirror_01", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet_Entrance02 = new GameAnimationDataModel("player04@dance_entrance02", "dance_entrance02", "voice/player01@du_not_satisfied", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet_Entrance03 = new GameAnimationDataModel("player04@dance_entrance03", "dance_entrance03", "voice/player01@main_scene_group_pose1_left", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop_Entrance01 = new GameAnimationDataModel("player01@dance_entrance01", "dance_entrance01", "voice/player@salon_mirror_01", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop_Entrance02 = new GameAnimationDataModel("player01@dance_entrance02", "dance_entrance02", "voice/player01@du_not_satisfied", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop_Entrance03 = new GameAnimationDataModel("player01@dance_entrance03", "dance_entrance03", "voice/player01@main_scene_group_pose1_left", WrapMode.Once);
        /// <summary>
        /// The hiphopboy entrances repeat the hiphop entrance first and second strings exactly.
        /// They differ only in the third argument, "voice/player02@main_scene_group_pose2_right",
        /// which is the same for all three.
        /// </summary>
        public GameAnimationDataModel CA_Dance_hiphopboy_Entrance01 = new GameAnimationDataModel("player01@dance_entrance01", "dance_entrance01", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphopboy_Entrance02 = new GameAnimationDataModel("player01@dance_entrance02", "dance_entrance02", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphopboy_Entrance03 = new GameAnimationDataModel("player01@dance_entrance03", "dance_entrance03", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        /// <summary>
        /// Win entries pair "match_win" with one player prefix per slot. ballet01 to ballet03 use
        /// player04 to player06, and hiphop01 to hiphop03 use player01 to player03. All six share
        /// the third argument "voice/player@photo_crown".
        /// </summary>
        public GameAnimationDataModel CA_Dance_ballet01_Win = new GameAnimationDataModel("player04@match_win", "match_win", "voice/player@photo_crown", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet02_Win = new GameAnimationDataModel("player05@match_win", "match_win", "voice/player@photo_crown", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet03_Win = new GameAnimationDataModel("player06@match_win", "match_win", "voice/player@photo_crown", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop01_Win = new GameAnimationDataModel("player01@match_win", "match_win", "voice/player@photo_crown", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop02_Win = new GameAnimationDataModel("player02@match_win", "match_win", "voice/player@photo_crown", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop03_Win = new GameAnimationDataModel("player03@match_win", "match_win", "voice/player@photo_crown", WrapMode.Once);
        /// <summary>
        /// Lose entries use the same prefix-per-slot mapping with "match_lose". Five of the six
        /// pass "voice/player@photo_crown2"; CA_Dance_hiphop02_Lose passes
        /// "voice/player02@main_scene_group_pose2_right" instead.
        /// </summary>
        public GameAnimationDataModel CA_Dance_ballet01_Lose = new GameAnimationDataModel("player04@match_lose", "match_lose", "voice/player@photo_crown2", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet02_Lose = new GameAnimationDataModel("player05@match_lose", "match_lose", "voice/player@photo_crown2", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_ballet03_Lose = new GameAnimationDataModel("player06@match_lose", "match_lose", "voice/player@photo_crown2", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop01_Lose = new GameAnimationDataModel("player01@match_lose", "match_lose", "voice/player@photo_crown2", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop02_Lose = new GameAnimationDataModel("player02@match_lose", "match_lose", "voice/player02@main_scene_group_pose2_right", WrapMode.Once);
        public GameAnimationDataModel CA_Dance_hiphop03_Lose = new GameAnimationDataModel("player03@match_lose", "match_lose", "voice/player@photo_crown2", WrapMode.Once);
        /// <summary>
        /// After the dance group the entries switch back to CCAnimationData. CA_Dance_DJStanby uses
        /// the bare first string "standby" with string.Empty and WrapMode.Once.
        /// </summary>
        public CCAnimationData CA_Dance_DJStanby = new CCAnimationData("standby", string.Empty, WrapMode.Once);
        /// <summary>
        /// The intro ballet and hiphop entries reuse the crew first strings
        /// "main_scene_group_pose2_left" and "main_scene_group_standby_left". The two pose entries
        /// differ only in their second string: "voice/2.07" for ballet and
        /// "voice/player01@main_scene_group_pose2_left" for hiphop.
        /// </summary>
        public CCAnimationData CA_Intro_BalletPose = new CCAnimationData("main_scene_group_pose2_left", "voice/2.07", WrapMode.Once);
        public CCAnimationData CA_Intro_BalletStandby = new CCAnimationData("main_scene_group_standby_left", string.Empty, WrapMode.Once);
        public CCAnimationData CA_Intro_HiphopPose = new CCAnimationData("main_scene_group_pose2_left", "voice/player01@main_scene_group_pose2_left", WrapMode.Once);
        public CCAnimationData CA_Intro_HiphopStandby = new CCAnimationData("main_scene_group_standby_left", string.Empty, WrapMode.Once);
        /// <summary>
        /// "intro_pose1" appears twice: here with WrapMode.Once, and on the _loop field with
        /// WrapMode.Loop. The same pairing exists for "intro_pose3". Each pair yields two separate
        /// objects that differ in wrap mode and, for pose3, also in the second string.
        /// </summary>
        public CCAnimationData CA_Intro_BoyPose1 = new CCAnimationData("intro_pose1", string.Empty, WrapMode.Once);
        public CCAnimationData CA_Intro_BoyPose1_loop = new CCAnimationData("intro_pose1", string.Empty, WrapMode.Loop);
        public CCAnimationData CA_Intro_BoyPose2 = new CCAnimationData("intro_pose2", string.Empty, WrapMode.Once);
        /// <summary>
        /// Only the Once entry for "intro_pose3" carries a voice path, "voice/yesss"; its _loop
        /// companion passes string.Empty. "intro_pose2" has no _loop companion.
        /// </summary>
        public CCAnimationData CA_Intro_BoyPose3 = new CCAnimationData("intro_pose3", "voice/yesss", WrapMode.Once);
        public CCAnimationData CA_Intro_BoyPose3_loop = new CCAnimationData("intro_pose3", string.Empty, WrapMode.Loop);
    }
}
