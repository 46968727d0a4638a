/*
 * Generic MonoBehaviour singleton with one static slot per subclass type T. The first instance to
 * run Awake claims the slot, and later duplicates destroy their own GameObjects. Instance fills an
 * empty slot lazily by finding a T in the scene, or else by creating a GameObject named after the
 * type. Disabling the object or loading a level clears the slot unless DontDestroyOnLoad was
 * called. Quitting clears the slot and sets a flag that stops Instance from recreating it, so
 * Instance can return null.
 */
namespace LantaRa
{
    public class
        Singleton<T>
        : UnityEngine.MonoBehaviour
        where T : UnityEngine.MonoBehaviour
    {
        private static T m_scpInstance = null;
        private static bool m_bShuttingDown = false;

        protected bool m_bDontDestroyOnLoad;
        protected bool m_bInitialized;

        #region Methods

        protected Singleton()
        {
        }

        /// Awake is called when the script instance is being loaded.
        private void Awake()
        {
			// The first Awake claims the slot. A later duplicate destroys its own GameObject and
			// leaves the slot to the first.
			if (Singleton<T>.m_scpInstance == null) {
				Singleton<T>.m_scpInstance = base.GetComponent(typeof(T)) as T;
            }
			else if (this != Singleton<T>.m_scpInstance)
            {
                UnityEngine.Object.Destroy(base.gameObject);
            }

            // Init runs once per component; a duplicate still runs it, because Destroy only takes
            // effect after the current frame.
            if (!m_bInitialized)
            {
                Init();
            }

            m_bInitialized = true;
        }

        protected virtual void Init()
        {

        }

        protected void DontDestroyOnLoad()
        {
            // This flag keeps OnDisable and OnLevelWasLoaded from clearing the slot.
            m_bDontDestroyOnLoad = true;
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        }

        protected virtual void OnApplicationQuit()
        {
            Singleton<T>.m_scpInstance = null;
            // While this flag is set, CreateInstance does nothing, so no new object is spawned
            // during quit.
            Singleton<T>.m_bShuttingDown = true;
        }

        protected virtual void OnDisable()
        {
            if (!m_bDontDestroyOnLoad)
            {
                Singleton<T>.m_scpInstance = null;
            }
        }

        protected virtual void OnLevelWasLoaded(int level)
        {
            if (!m_bDontDestroyOnLoad)
            {
                Singleton<T>.m_scpInstance = null;
            }

            // A new level clears the quit flag so that Instance can create instances again.
            Singleton<T>.m_bShuttingDown = false;

            UnityEngine.Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        #endregion //Methods

        #region Properties

        public static bool IsAvailable
        {
            get
            {
                // Unlike Instance, this never creates an instance; it is false during shutdown or
                // whenever the slot is empty.
                return !Singleton<T>.m_bShuttingDown &&
                        Singleton<T>.m_scpInstance != null;
            }
        }

        public static T Instance
        {
            get
            {
                if (Singleton<T>.m_scpInstance == null)
                {
                    Singleton<T>.CreateInstance();
                }

                return Singleton<T>.m_scpInstance;
            }
        }

        #endregion //Properties

        #region Static Methods

        private static void CreateInstance()
        {
            // After quit this returns without filling the slot, so Instance returns null.
            if (Singleton<T>.m_bShuttingDown || Singleton<T>.m_scpInstance != null)
            {
                return;
            }

			// An existing T in the scene is preferred over creating a new one.
			Singleton<T>.m_scpInstance =
						UnityEngine.Object.FindObjectOfType<T>();
            if (Singleton<T>.m_scpInstance == null)
            {
                string t_sName = typeof(T).ToString();
                var t_oContainer = new UnityEngine.GameObject(t_sName);
                Singleton<T>.m_scpInstance = t_oContainer.AddComponent<T>();
            }
        }

        #endregion //Static Methods
    }
}
