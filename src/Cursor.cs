/*
 * Each LateUpdate, this places HUD items on a GUI camera for up to ten entries of targets. A
 * target that is on screen gets a tinted life bar under it, and one that is off screen or behind
 * the camera gets an edge arrow pointing toward it. Start clones ten markers and ten life bars
 * once, and updateMarkers reuses them by index, so entry n always drives pair n. Targets are read
 * in order until the first null entry, and every pair past that point is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cursor : MonoBehaviour {
  public Transform markerSource;
  public Transform lifebarSource;
  public Material alliesMaterial;
  public Material neutralMaterial;
  public Material enemiesMaterial;

  public List<Target> targets;

  private Transform[] markers;
  private Transform[] lifebars;

  private Camera mainCamera;
  public Camera guiCamera;

  /// <summary>
  /// The z of 10 sets how far in front of the GUI camera ViewportToWorldPoint places the points.
  /// </summary>
  private static Vector3 viewportCenter = new Vector3(0.5f, 0.5f, 10);
  private Vector3 guiCameraCenter;

  private Vector3 lifebarScale;

  protected  void Start() {
    lifebarScale = lifebarSource.localScale;
    mainCamera = Camera.main;
    guiCameraCenter = guiCamera.ViewportToWorldPoint(viewportCenter); 
    markers = new Transform[10];
    lifebars = new Transform[10];
    var i = 0;
    for (i = 0; i < 10; i++) {
      markers[i] = Instantiate(markerSource) as Transform;
      markers[i].gameObject.layer = 31;
      markers[i].parent = transform;
      lifebars[i] = Instantiate(lifebarSource) as Transform;
      lifebars[i].gameObject.layer = 31;
      lifebars[i].parent = transform;

    }
  }

  protected void LateUpdate() {
    updateMarkers();
  }

  /// <summary>
  /// Pushes a viewport point out along the ray from the center until it meets the nearest edge. For
  /// example, (1.5, 0.75) gives the offset (1, 0.25), which is divided by 2 and lands at (1.0,
  /// 0.625) on the right edge.
  /// </summary>
  private Vector3 trunkViewport(Vector3 point) {
    // A point behind the camera projects mirrored, so it is flipped around the viewport center to
    // point the marker toward the target's real side.
    if (point.z < 0)
      point = 2 * viewportCenter - point;
    var v = point - viewportCenter;
    Vector3 vv;
    var vx = Mathf.Abs(v.x / 0.5f);
    var vy = Mathf.Abs(v.y / 0.5f);
    if (Mathf.Abs(vx) > Mathf.Abs(vy))
      vv = v / vx;
    else
      vv = v / vy;
    vv.z = 0;
    return vv + viewportCenter;
  }

  private Material getMaterial(Target target) {
    if (target.group == 2)
      return alliesMaterial;
    if (target.peace) 
      return neutralMaterial;
    return enemiesMaterial;
  }

  private void updateMarkers() {
    var n = 0;
    if (targets != null)
      for (; n < markers.Length && n < targets.Count && targets[n]; n++) {
        var v = mainCamera.WorldToViewportPoint(targets[n].position); 
        // Strictly inside the viewport and in front of the camera shows a life bar; else an edge marker.
        if (v.z > 0 && v.x > 0 && v.x < 1  &&  v.y > 0 && v.y < 1) {
          markers[n].gameObject.SetActiveRecursively(false);
          lifebars[n].gameObject.SetActiveRecursively(true);
          v.y -= 0.05f;
          var g = guiCamera.ViewportToWorldPoint(v);
          lifebars[n].position = g;
          var s = lifebarScale;
          // The bar's width shrinks with the fraction of life left, and its height keeps the
          // source scale.
          s.x *= targets[n].GetLifeProgress();
          lifebars[n].localScale = s;
          lifebars[n].renderer.sharedMaterial = getMaterial(targets[n]);
        } else {
          markers[n].gameObject.SetActiveRecursively(true);
          lifebars[n].gameObject.SetActiveRecursively(false);
          var p = trunkViewport(v);
          var q = guiCamera.ViewportToWorldPoint(p);
          // The direction from the screen center to the edge point lies in the GUI plane, so
          // LookRotation turns the marker's forward axis outward toward the target.
          var dir = q - guiCameraCenter;
          markers[n].position = q;
          markers[n].rotation = Quaternion.LookRotation(dir);
          markers[n].renderer.sharedMaterial = getMaterial(targets[n]);
        }
      }

    for (; n < markers.Length; n++) {
      markers[n].gameObject.SetActiveRecursively(false);
      lifebars[n].gameObject.SetActiveRecursively(false);
    }
  }


}
