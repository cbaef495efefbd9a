/*
 * Declares three application status values: TEST, STAGING and LIVE.
 */
using UnityEngine;

public enum AppStatus{TEST, STAGING, LIVE}
