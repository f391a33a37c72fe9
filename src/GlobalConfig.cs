/*
 * Keeps player settings in PlayerPrefs behind a lazily created single instance. The first static
 * call runs the constructor, which can migrate stored prefs and then reads every value into
 * fields. Getters return the cached fields, and each Save method updates both the field and
 * PlayerPrefs, so the two stay in step only if settings are changed through this class.
 */
using UnityEngine;

public class GlobalConfig {

  /// <summary>
  /// Stored under KEY_INIT. Any stored value other than this one, including a missing key read as
  /// -1, starts the migration in the constructor.
  /// </summary>
  private const int CONFIG_VERSION = 2;

  public const string KEY_INIT = "init";
  public const string KEY_DISPLAY_FPS = "display_fps";
  public const string KEY_TUTORIAL = "tutorial";
  public const string KEY_SELECTED_MODEL = "selected_model";
  public const string KEY_SFX_VOL = "SfxVol";
  public const string KEY_MUSIC_VOL = "MusicVol";
  public const string KEY_AUTO_JUMP = "auto_jump";
  public const string KEY_ORIENTATION = "orientation";
  public const string KEY_DIFFICULTY = "7cf2cec701897b6c28c529462109deecd119a88f";


  public static readonly bool useAnalytics = false;


  private static GlobalConfig _instance;
  private bool displayFPS;
  private bool tutorial;
  private bool isPc;
  private bool autoJump;
  private bool orientationRight;
  private int selectedModel;
  private float sfxVolValue;
  private float musicVolValue;
  private int difficulty;

  private GlobalConfig() {
    int init = PlayerPrefs.GetInt (KEY_INIT, -1);
    // On migration, the three boolean settings are read first because DeleteAll wipes every stored
    // pref. Then only values that differ from their defaults are written back, so the reads below
    // return the same values. Volumes, model, FPS display and difficulty go back to their
    // defaults.
    if (init != CONFIG_VERSION) {
      // the config is different from the game's
      Debug.Log ("New config version, updating...");
      tutorial = PlayerPrefsX.GetBool (KEY_TUTORIAL, true);
      autoJump = PlayerPrefsX.GetBool (KEY_AUTO_JUMP, true);
      orientationRight = PlayerPrefsX.GetBool (KEY_ORIENTATION, false);
      PlayerPrefs.DeleteAll();
      PlayerPrefs.SetInt (KEY_INIT, CONFIG_VERSION);
      if (!tutorial)
        PlayerPrefsX.SetBool (KEY_TUTORIAL, false);
      if (!autoJump)
        PlayerPrefsX.SetBool (KEY_AUTO_JUMP, false);
      if (orientationRight)
        PlayerPrefsX.SetBool (KEY_ORIENTATION, true);
    }

    // The FPS setting is stored as whether the key exists at all. SaveFPS writes a string to turn
    // it on and deletes the key to turn it off.
    displayFPS = PlayerPrefs.HasKey(KEY_DISPLAY_FPS);
    selectedModel = PlayerPrefs.GetInt(KEY_SELECTED_MODEL, 0);
    sfxVolValue = PlayerPrefs.GetFloat (KEY_SFX_VOL, 0.5f);
    musicVolValue = PlayerPrefs.GetFloat (KEY_MUSIC_VOL, 0.5f);
    tutorial = PlayerPrefsX.GetBool (KEY_TUTORIAL, true);
    autoJump = PlayerPrefsX.GetBool (KEY_AUTO_JUMP, true);
    orientationRight = PlayerPrefsX.GetBool (KEY_ORIENTATION, false);
    // Difficulty is kept in 0 to 3 here and in SaveDifficulty, so a stored 5 reads as 3 and -1
    // reads as 0.
    difficulty = Mathf.Clamp (PlayerPrefs.GetInt (KEY_DIFFICULTY, 0), 0, 3);

    // Nothing in this class sets isPc to anything but false.
    isPc = false;
  }

  /// <summary>
  /// The first access to any public member builds the instance, which is the moment the migration
  /// and all PlayerPrefs reads happen.
  /// </summary>
  private static GlobalConfig instance {
    get {
      if (_instance == null)
        _instance = new GlobalConfig();
      return _instance;
    }
  }

  public static bool DisplayFPS () {
    return instance.displayFPS;
  }

  public static bool Tutorial () {
    return instance.tutorial;
  }

  public static bool IsPc {
    get {
      return instance.isPc;
    }
  }

  public static int SelectedModel () {
    return instance.selectedModel;
  }

  public static float GetSfxVolumeValue () {
    return instance.sfxVolValue;
  }

  public static float GetMusicVolumeValue () {
    return instance.musicVolValue;
  }

  public static bool GetAutoJump () {
    return instance.autoJump;
  }

  public static bool GetOrientationRight () {
    return instance.orientationRight;
  }

  public static int GetDifficulty () {
    return instance.difficulty;
  }

  public static void SaveFPS (bool fps) {
    instance.displayFPS = fps;
    if (fps)
      PlayerPrefs.SetString (KEY_DISPLAY_FPS, "true");
    else
      PlayerPrefs.DeleteKey (KEY_DISPLAY_FPS);
  }

  public static void SaveSelectedModel (int model) {
    instance.selectedModel = model;
    PlayerPrefs.SetInt (KEY_SELECTED_MODEL, model);
  }

  public static void SaveSfxVolume (float value) {
    instance.sfxVolValue = value;
    PlayerPrefs.SetFloat (KEY_SFX_VOL, value);
  }

  public static void SaveMusicVolume (float value) {
    instance.musicVolValue = value;
    PlayerPrefs.SetFloat (KEY_MUSIC_VOL, value);
  }

  public static void SaveTutorial (bool tutorial) {
    instance.tutorial = tutorial;
    if (tutorial)
      PlayerPrefsX.SetBool (KEY_TUTORIAL, true);
    else
      PlayerPrefsX.SetBool (KEY_TUTORIAL, false);
  }

  public static void SaveAutoJump (bool value) {
    instance.autoJump = value;
    if (value)
      PlayerPrefsX.SetBool (KEY_AUTO_JUMP, true);
    else
      PlayerPrefsX.SetBool (KEY_AUTO_JUMP, false);
  }

  public static void SaveOrientationRight (bool right) {
    instance.orientationRight = right;
    if (right)
      PlayerPrefsX.SetBool (KEY_ORIENTATION, true);
    else
      PlayerPrefsX.SetBool (KEY_ORIENTATION, false);
  }

  /// <summary>
  /// The value is clamped before it is cached and stored, so callers may pass any int and read back
  /// the clamped value.
  /// </summary>
  public static void SaveDifficulty (int diff) {
    instance.difficulty = Mathf.Clamp (diff, 0, 3);
    PlayerPrefs.SetInt (KEY_DIFFICULTY, instance.difficulty);
  }

}
