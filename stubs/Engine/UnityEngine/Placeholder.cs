// Stand-in for the Unity engine (filled by the issue "Build, CI, README").
namespace UnityEngine { }
