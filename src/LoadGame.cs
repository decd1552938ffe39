/*
 * Persists the static savedGames list of TileSprite to savedGames.gf in the persistent data path,
 * using BinaryFormatter. Load reads the list back through SavedGamesBinder, which limits the types
 * it will create. When no file exists, Load writes the current list so that later loads find one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class LoadGame {
    public static List<TileSprite> savedGames = new List<TileSprite>();

    public static void Save()
    {

      BinaryFormatter bf = new BinaryFormatter();
      FileStream file = File.Create(Application.persistentDataPath + "/savedGames.gf");
      bf.Serialize(file, LoadGame.savedGames);
      file.Close();
      Debug.Log(Application.persistentDataPath);

    }

    public static void Load()
    {
      if (File.Exists(Application.persistentDataPath + "/savedGames.gf"))
      {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SavedGamesBinder();
        using FileStream file = File.Open(Application.persistentDataPath + "/savedGames.gf", FileMode.Open);
        LoadGame.savedGames = (List<TileSprite>)bf.Deserialize(file);
        file.Close();
      } else
      {
        Debug.Log("Зашли в Load() | else");
        Save();
      }
    }

    /// <summary>
    /// Resolves each type named in the stream. Any type outside the allowed set throws
    /// SerializationException, which aborts Deserialize.
    /// </summary>
    class SavedGamesBinder : SerializationBinder
    {
      public override Type BindToType(string assemblyName, string typeName)
      {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type != null && IsAllowed(type))
        {
          return type;
        }
        throw new SerializationException("Type not allowed in saved games: " + typeName);
      }

      /// <summary>
      /// Arrays and List&lt;&gt; pass when their element type passes, checked recursively.
      /// Otherwise primitives, enums, string, decimal and any type from TileSprite's assembly are
      /// accepted, so a Dictionary, for example, is rejected.
      /// </summary>
      static bool IsAllowed(Type type)
      {
        if (type.IsArray)
        {
          return IsAllowed(type.GetElementType());
        }
        if (type.IsGenericType)
        {
          return type.GetGenericTypeDefinition() == typeof(List<>) && IsAllowed(type.GetGenericArguments()[0]);
        }
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
          || type.Assembly == typeof(TileSprite).Assembly;
      }
    }
}
