namespace Game
{
    /// <summary>
    /// Localisation keys of the DJ's lines in the intro, one array per dialog.
    /// </summary>
    public class GameIntroData
    {
        public string[] introDiologs1 = new string[] { "txt_intro_dj_01", "txt_intro_dj_02" };
        public string[] introDiologs3 = new string[] { "txt_intro_dj_03" };
        public string[] introDiologs4 = new string[] { "txt_intro_dj_04" };
        public string[] introDiologs5 = new string[] { "txt_intro_dj_05" };
    }
}
