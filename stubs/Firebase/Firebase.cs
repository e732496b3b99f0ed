// Stand-in for Firebase and Firebase Analytics (an analytics service): dependencies are available and each event is written to the log.
using System.Linq;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public class FirebaseApp
    {
        public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string m_name, m_value;

        public Parameter(string parameterName, string parameterValue) { m_name = parameterName; m_value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Debug.Log("Firebase event " + name); }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Firebase event " + name + " " + string.Join(", ", parameters.Select(p => p.m_name + "=" + p.m_value)));
        }
    }
}
