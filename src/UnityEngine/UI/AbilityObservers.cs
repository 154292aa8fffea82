namespace UnityEngine.UI {
}
