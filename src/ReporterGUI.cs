/*
 * Relays each OnGUI call to the Reporter component fetched in Awake.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
  private Reporter reporter;

  void Awake ()
  {
    reporter = gameObject.GetComponent<Reporter>();
  }

  void OnGUI ()
  {
    reporter.OnGUIDraw();
  }
}
