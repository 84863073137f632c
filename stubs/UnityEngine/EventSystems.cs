// Stand-in for Unity's UI event system: it casts no rays at UI. The host adds one EventSystem to each scene.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
	}

	public class EventSystem : UIBehaviour
	{
		/// <summary>The last enabled EventSystem woken; it stays set (even once destroyed) until another wakes.</summary>
		public static EventSystem current { get; set; }

		void Awake()
		{
			if (enabled) current = this;
		}

		/// <summary>Always false: the stand-in casts no rays at UI.</summary>
		public bool IsPointerOverGameObject() { return false; }
	}
}
