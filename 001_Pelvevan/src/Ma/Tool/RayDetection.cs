/*
 * A level tool that samples terrain heights and plans a route. OnDetection lays a grid of ray
 * origins over the square under the transform, casts each ray straight down, and keeps the hit
 * points in scanningPath, optionally marking them with small red spheres. OnRoute then rescans the
 * A* graph found by OnDetection and asks the Seeker for a path between two transforms, which it
 * stores in routePath. Either list can be written as JSON under the project's data folder, in a
 * file named after the first object hit. OnDrawGizmos draws both lists in the scene view.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Ma.Tool
{
    public class RayDetection : MonoBehaviour
    {
        public LayerMask gridLayout;
        public float raySpacing = .04f;
        private List<Vector3> rayOrigins;
        public List<Vector3> scanningPath;
        public List<Vector3> routePath = new List<Vector3>();

        public bool isCreateSphere;
        public GameObject sphereParenatObj;
        private List<GameObject> sphereObjs = new List<GameObject>();

        private AstarPath astarPath;
        public Transform routeOrigin;
        public Transform routeDestination;

        private string hitName;
        

        public void OnDetection()
        {
            Debug.LogError("OnDetection");
            // With a spacing of zero the grid loops below would never advance, so the scan stops
            // here.
            if (raySpacing == 0)
            {
                Debug.LogError(string.Format("{0}=0", raySpacing));
                return;
            }
            hitName = "";
            astarPath = GetComponentInChildren<AstarPath>();
            // The corners lie 5 × scale from the centre on x and on z, so the grid is 10 × scale
            // units per side. With scale 1 and spacing 0.04 that comes to about 251 × 251 origins.
            var scale = transform.localScale;
            var v3 = transform.position;
            var right = new Vector3(v3.x, v3.y, v3.z);
            right.x += scale.x * 5;
            right.z += scale.z * 5;
            
            var left = new Vector3(v3.x, v3.y, v3.z);
            left.x += scale.x * 5;
            left.z -= scale.z * 5;

            var forward = new Vector3(v3.x, v3.y, v3.z);
            forward.x -= scale.x * 5;
            forward.z += scale.z * 5;

            var back = new Vector3(v3.x, v3.y, v3.z);
            back.x -= scale.x * 5;
            back.z -= scale.z * 5;

            rayOrigins = new List<Vector3>();
            // The outer loop steps z down from right.z to left.z and resets x to right.x after
            // each row. The inner loop has no initializer and steps x down to forward.x.
            for (var tempV3 = right; tempV3.z >= left.z; tempV3.z -= raySpacing, tempV3.x = right.x)
            for (; tempV3.x >= forward.x; tempV3.x -= raySpacing)
                rayOrigins.Add(tempV3);

            OnReset();
            var material = new Material(Shader.Find("Standard"))
            {
                color = Color.red
            };
            for (var i = 0; i < rayOrigins.Count; i++)
            {
                var hit = new RaycastHit();
                // Rays start at the tool's own height and reach 1000 units down, hitting only the
                // gridLayout layers. A miss adds no point, so indexes in scanningPath do not match
                // ray indexes.
                if (Physics.Raycast(rayOrigins[i],Vector3.down, out hit,1000,gridLayout))
                {
                    if (hitName.Length==0)
                    {
                        // The first object hit names the saved JSON file, so OnDetection must run
                        // before either save.
                        hitName = hit.transform.name;
                    }

                    scanningPath.Add(hit.point);
                    if (isCreateSphere)
                    {
                        var sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                        sphere.transform.localScale = raySpacing * Vector3.one;
                        sphere.transform.position = hit.point;
                        sphere.transform.SetParent(sphereParenatObj.transform);
                        sphere.GetComponent<Renderer>().material = material;
                        sphere.name = i.ToString();
                        sphereObjs.Add(sphere);
                        DestroyImmediate(sphere.GetComponent<Collider>());
                    }
                }
            }

            Debug.LogError(string.Format("Effective path point---{0}", scanningPath.Count));
        }

        public void OnRoute()
        {
            var seeker = GetComponent<Seeker>();
            // This uses the AstarPath that OnDetection looked up, so OnDetection must run first.
            // The graph is rescanned so the route reflects the current scene.
            astarPath.Scan();
            // The path is computed asynchronously. routePath is replaced only when the callback
            // reports no error, so saving before the callback arrives writes the previous list.
            seeker.StartPath(routeOrigin.position, routeDestination.position, path =>
            {
                if (path.error)
                    return;
                routePath = path.vectorPath;
            });
        }

        public void SaveScanningPathJson()
        {
            SaveJson(scanningPath);
        }

        public void SaveRoutePathJson()
        {
            SaveJson(routePath);
        }

        private void SaveJson(List<Vector3> vector3s)
        {
            var data = new JsonAttributeData();
            foreach (var v3 in vector3s)
            {
                var vector3Double = new Vector3Double()
                {
                    x =v3.x.AlterDouble(),
                    y = v3.y.AlterDouble(),
                    z = v3.z.AlterDouble()
                };
                data.vector3Doubles.Add(vector3Double);
            }
            
            var str = JsonUtility.ToJson(data);
            var path = System.IO.Path.Combine(Application.dataPath, hitName + ".json");
            Debug.LogError("SaveJson--" + path);
            if (System.IO.File.Exists(path))
                System.IO.File.Delete(path);
            System.IO.File.WriteAllText(path, str);

        }

        public void OnReset()
        {
            routePath.Clear();
            scanningPath.Clear();
            foreach (var obj in sphereObjs)
                DestroyImmediate(obj);
            sphereObjs.Clear();
        }

        private void OnDrawGizmos()
        {
           
            // Scan points are drawn as yellow wire spheres only when marker spheres are off. Route
            // points are always drawn in green. Both use a radius of a third of the spacing.
            if (!isCreateSphere)
            {
                if (scanningPath == null)
                    return;
                foreach (var v3 in scanningPath)
                {
                    Gizmos.color = Color.yellow;
                    Gizmos.DrawWireSphere(v3, raySpacing / 3);
                }
            }

            if (routePath == null)
                return;
            foreach (var v3 in routePath)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(v3, raySpacing / 3);
            }
        }
    }

    public static class Tool
    {
        /// <summary>
        /// float->double
        /// </summary>
        public static double AlterDouble(this float f)
        {
            // Going through the decimal string makes the double match the printed float. For
            // example, 0.1f becomes 0.1 rather than the widened 0.100000001490116. ToString and
            // Parse both use the current culture.
            return double.Parse(f.ToString());
        }

        /// <summary>
        /// 忽略Y轴上的距离
        /// </summary>
        public static float LoseYDistance(this Vector3 v3, Vector3 tagetV3)
        {
            // Copying z into y before the implicit Vector2 conversion, which keeps x and y,
            // measures the distance in the x–z plane. For example, (0,5,0) to (3,9,4) gives 5.
            v3.y = v3.z;
            tagetV3.y = tagetV3.z;
            return Vector2.Distance(v3, tagetV3);
        }

        /// <summary>
        /// 忽略Y轴上的方向
        /// </summary>
        public static Vector3 LoseYDirection(this Vector3 v3, Vector3 tagetV3)
        {
            // The target takes the source's height, so the direction is horizontal. If both points
            // share x and z, the result is the zero vector.
            tagetV3.y = v3.y;
            return (tagetV3 - v3).normalized;
        }
    }

    public class JsonAttributeData
    {
        public List<Vector3Double> vector3Doubles = new List<Vector3Double>();
    }

    [Serializable]
    public struct Vector3Double
    {
        public double x;
        public double y;
        public double z;
    }
}
