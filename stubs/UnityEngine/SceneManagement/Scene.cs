// Stand-in for UnityEngine.SceneManagement's Scene: the name and build index of the loaded scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_BuildIndex;
        readonly string m_Name;

        internal Scene(int buildIndex, string name)
        {
            m_BuildIndex = buildIndex;
            m_Name = name;
        }

        public string name
        {
            get { return m_Name ?? string.Empty; }
        }
    }
}
