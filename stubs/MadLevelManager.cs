// Stand-in for the Mad Level Manager package (not the package): the level configuration (data in
// src/levels.txt), loading a level by name or as the next of its group, and the completed marks,
// kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace MadLevelManager
{
    public static class MadLevel
    {
        public enum Type { Other, Level }

        public static string arguments;
        public static string currentLevelName;
        public static string currentGroupName;
        public static MadLevelConfiguration activeConfiguration = MadLevelConfiguration.Load();

        /// <summary>No level of this configuration has an extension.</summary>
        public static bool hasExtension { get { return false; } }
        public static bool CanContinue() { return hasExtension; }
        public static void Continue() { }

        /// <summary>Sets the level's arguments and names, then loads its scene.</summary>
        public static void LoadLevelByName(string levelName)
        {
            MadLevelConfiguration.Level level = activeConfiguration.FindLevelByName(levelName);
            if (level == null)
            {
                Debug.LogError("no level named " + levelName);
                return;
            }
            arguments = level.arguments;
            currentLevelName = level.name;
            currentGroupName = activeConfiguration.groups.First(g => g.id == level.groupId).name;
            Application.LoadLevel(level.sceneName);
        }

        static MadLevelConfiguration.Level NextInGroup(Type type)
        {
            MadLevelConfiguration.Level current = activeConfiguration.FindLevelByName(currentLevelName);
            return activeConfiguration.levels
                .Where(l => current != null && l.groupId == current.groupId && l.type == type && l.order > current.order)
                .OrderBy(l => l.order).FirstOrDefault();
        }

        public static bool HasNextInGroup(Type type) { return NextInGroup(type) != null; }
        public static void LoadNextInGroup(Type type) { LoadLevelByName(NextInGroup(type).name); }
    }

    public static class MadLevelProfile
    {
        public static void SetCompleted(string levelName, bool completed)
        {
            PlayerPrefs.SetInt(levelName + "_completed", completed ? 1 : 0);
        }
    }

    public class MadLevelConfiguration
    {
        public List<Level> levels = new List<Level>();
        public List<Group> groups = new List<Group>();

        public Level FindLevelByName(string levelName) { return levels.FirstOrDefault(l => l.name == levelName); }
        public Group FindGroupByName(string groupName) { return groups.FirstOrDefault(g => g.name == groupName); }

        /// <summary>Reads src/levels.txt: group;name;type;order;arguments;scene a line.</summary>
        public static MadLevelConfiguration Load()
        {
            var config = new MadLevelConfiguration();
            using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("levels.txt")))
                foreach (string line in reader.ReadToEnd().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#'))
                {
                    string[] f = line.Split(';');
                    Group group = config.FindGroupByName(f[0]);
                    if (group == null) config.groups.Add(group = new Group { id = config.groups.Count, name = f[0] });
                    config.levels.Add(new Level
                    {
                        groupId = group.id, name = f[1], type = (MadLevel.Type)Enum.Parse(typeof(MadLevel.Type), f[2]),
                        order = int.Parse(f[3]), arguments = f[4], sceneName = f[5]
                    });
                }
            return config;
        }

        public class Level
        {
            public string name, arguments, sceneName;
            public MadLevel.Type type;
            public int groupId, order;
        }

        public class Group
        {
            public int id;
            public string name;
        }
    }
}
