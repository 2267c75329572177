/*
 * A component that stores one surface name per object, set in the Inspector, and exposes it
 * read-only. Every numbered getter and the SurfaceName property return that same field unchanged.
 */
using UnityEngine;

namespace SmartFPController
{
    /// <summary>
    /// Nothing here checks or changes the name, so callers get exactly the text stored on the
    /// component.
    /// </summary>
    public class CustomSurface : MonoBehaviour
    {

        /// <summary>
        /// Serialized so the Inspector can edit it while it stays private. No code in this class
        /// writes it at runtime, so it keeps the value saved in the scene or prefab.
        /// </summary>
        [SerializeField]
        private string m_SurfaceName;

        /// <summary>
        /// This getter and the other twenty-eight GetSurfaceName methods each return the field
        /// directly. Any of them, or SurfaceName, can replace another without changing behaviour.
        /// </summary>
        public string GetSurfaceName12()
        { return m_SurfaceName; }
        public string GetSurfaceName13()
        { return m_SurfaceName; }
        public string GetSurfaceName14()
        { return m_SurfaceName; }
        /// <summary>
        /// The property has only a getter, so the name cannot be set through it.
        /// </summary>
        public string SurfaceName
        { get { return m_SurfaceName; } }
        public string GetSurfaceName15()
        { return m_SurfaceName; }
        public string GetSurfaceName8()
        { return m_SurfaceName; }
        public string GetSurfaceName9()
        { return m_SurfaceName; }
        public string GetSurfaceName10()
        { return m_SurfaceName; }
        public string GetSurfaceName11()
        { return m_SurfaceName; }
        public string GetSurfaceName16()
        { return m_SurfaceName; }
        public string GetSurfaceName17()
        { return m_SurfaceName; }
        public string GetSurfaceName1()
        { return m_SurfaceName; }
        public string GetSurfaceName2()
        { return m_SurfaceName; }
        public string GetSurfaceName3()
        { return m_SurfaceName; }
        public string GetSurfaceName4()
        { return m_SurfaceName; }
        public string GetSurfaceName18()
        { return m_SurfaceName; }
        public string GetSurfaceName19()
        { return m_SurfaceName; }
        public string GetSurfaceName5()
        { return m_SurfaceName; }
        public string GetSurfaceName6()
        { return m_SurfaceName; }
        public string GetSurfaceName7()
        { return m_SurfaceName; }
        public string GetSurfaceName20()
        { return m_SurfaceName; }
        public string GetSurfaceName21()
        { return m_SurfaceName; }
        public string GetSurfaceName22()
        { return m_SurfaceName; }
        public string GetSurfaceName23()
        { return m_SurfaceName; }
        public string GetSurfaceName24()
        { return m_SurfaceName; }
        public string GetSurfaceName25()
        { return m_SurfaceName; }
        public string GetSurfaceName26()
        { return m_SurfaceName; }
        public string GetSurfaceName27()
        { return m_SurfaceName; }
        public string GetSurfaceName28()
        { return m_SurfaceName; }
        public string GetSurfaceName29()
        { return m_SurfaceName; }
    }

}
