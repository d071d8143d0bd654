/// <summary>
/// The same singleton as DalrilinSingleton, under the name the scheduler uses.
/// </summary>
public class SingletonBehaviour<T> : DalrilinSingleton<T> where T : UnityEngine.MonoBehaviour
{
}
