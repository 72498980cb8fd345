/*
 * Generates lists of positions for arranging balls into shapes: a heart outline, an outward
 * spiral, and a circle in either the vertical or the horizontal plane, each offset by the given
 * center. The methods keep no state and return a new list on every call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 用来创建球球的图形（变换）
    /// </summary>
    public class ShapeManage
    {
        //生成若干点
        public List<Vector3> CreateHeart(Vector3 vector3, float count)
        {
            // For a given x on radius f returns the upper and lower heart curve values y =
            // ±sqrt(f² − x²) + (x²)^(1/3), packed into one Vector2.
            System.Func<float, float, Vector2> GetVec2 = (x, f) =>
            {
                float x_1 = f * f - x * x;
                float y1 = Mathf.Sqrt(x_1) + Mathf.Pow(x * x, 1f / 3f);
                float y2 = -Mathf.Sqrt(x_1) + Mathf.Pow(x * x, 1f / 3f);
                Vector2 vec2 = new Vector2(y1, y2);
                return vec2;
            };

            List<Vector3> list = new List<Vector3>();
            int N = 5;
            // Step along x across the width 2N = 10; count 21 gives step 1, x = -5..5, 11 columns
            // and 22 points, two per column, laid in the XZ plane at height 0.
            var len = 21f / count;

            for (float x = -N; x <= N; x += len)
            {
                var vec2 = GetVec2(x, N);
                list.Add(new Vector3(x, 0, vec2.x) + vector3);
                list.Add(new Vector3(x, 0, vec2.y) + vector3);
            }

            return list;
        }

        //生成若干点
        public List<Vector3> CreateMosquitoCoil(Vector3 vector3, float radius = 3, int count = 100)
        {
            Vector3 each = vector3;//设定圆心
            int angle = 0;
            List<Vector3> list = new List<Vector3>();

            for (int i = 0; i < count; ++i)
            {
                var x = each.x + radius * Mathf.Cos(angle * 3.14f / 180);//x = r*cos弧度
                var y = each.y + radius * Mathf.Sin(angle * 3.14f / 180);//y = r*sin弧度
                // The result's height comes from the center's z, and its z from the center's y
                // plus the sine term.
                list.Add(new Vector3(x, each.z, y));
                // Integer division gives 18 degrees per point, so every 20 points make one turn
                // while the radius grows 0.2 per point, 4 units per turn.
                angle = angle + 360 / 20;//每次添加18度
                radius = radius + 0.2f;
            }

            return list;
        }

        //生成若干点
        public List<Vector3> Create_Z_PerspectiveCircle(Vector3 vector3, float radius = 3f, int count = 30)
        {
            return CreateCircle(vector3, radius, count, true);
        }

        //生成若干点
        public List<Vector3> Create_Y_PerspectiveCircle(Vector3 vector3, float radius = 3f, int count = 30)
        {
            return CreateCircle(vector3, radius, count, false);
        }

        //生成若干点
        private List<Vector3> CreateCircle(Vector3 vector3, float radius, int count, bool is_Z_Perspective)
        {
            Vector3 each = vector3;
            // Integer step in degrees; when count does not divide 360 the loop rounds the point
            // count up, e.g. count 25 gives 14-degree steps and 26 points. Above 360 points the
            // step stays one degree, 360 points.
            int angle = Mathf.Max(1, 360 / count);
            List<Vector3> list = new List<Vector3>();

            for (int i = 0; i < 360; i += angle)
            {
                var x = each.x + radius * Mathf.Cos(i * 3.14f / 180);//x = r*cos弧度
                var y = each.y + radius * Mathf.Sin(i * 3.14f / 180);//y = r*sin弧度

                var vec = is_Z_Perspective ? new Vector3(x, y, each.z) : new Vector3(x, each.z, y);
                list.Add(vec);
            }

            return list;
        }
    }
}
