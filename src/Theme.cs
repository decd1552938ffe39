/*
 * Holds the theme color sets in one object that survives scene loads and destroys duplicates.
 */
using UnityEngine;

public class Theme : MonoBehaviour
{
    static Theme Instance;
    public ColorsTheme[] colors;
    void Awake()
    {
      if (Instance != null)
      {
        Destroy(gameObject);
        return;
      }  
      Instance = this;
      DontDestroyOnLoad(gameObject);
    }
}
