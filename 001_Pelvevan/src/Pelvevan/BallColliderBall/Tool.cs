/*
 * Stateless helpers shared across the ball game. They cover random ints with an inclusive max,
 * enum parsing and iteration, a delay coroutine, binary search on sorted int lists, slicing of
 * TimeSpan text, button and layer extensions, conversion between seconds-based timestamps and
 * DateTime, and decoding of packed rank numbers. No method depends on another except
 * GetDanGradingData, which uses FindNum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public static class Tool
    {
        /// <summary>
        /// UnityEngine.Random.Range with ints excludes max, so adding 1 includes it: (0, 100)
        /// yields one of 101 values from 0 to 100.
        /// </summary>
        public static int RangeInclusiveMax(int min, int max) => UnityEngine.Random.Range(min, max + 1);

        public static T GetEnumType<T>(this Enum _enum, int index)
        {
            // Parses the number's text as T, so T must be an enum type; a numeric string gives the
            // value with that underlying number even when no named member has it.
            return (T)Enum.Parse(typeof(T), index.ToString());
        }

        public static void ForeachEnum<T>(Action<T> action)
        {
            // Enum.GetValues returns the members sorted by their underlying value, so action runs
            // in that order.
            var values = Enum.GetValues(typeof(T));
            foreach (T value in values)
            {
                action.Invoke(value);
            }
        }

        public static Array GetEnumArray<T>() => Enum.GetValues(typeof(T));


        #region 协程

        /// <summary>
        /// Runs only when passed to StartCoroutine; WaitForSeconds waits in scaled time before
        /// invoking the action.
        /// </summary>
        public static IEnumerator DelayFunction(float delayTime, Action action)
        {
            yield return new WaitForSeconds(delayTime);
            action.Invoke();
        }

        #endregion

       

        /// <summary>
        /// 查找索引
        /// </summary>
        /// <param name="arr">要查找列表</param>
        /// <param name="value">要查找的值</param>
        /// <returns>在列表中的索引</returns>
        public static int BinarySearchIndex(List<int> arr, int value)
        {
            // arr must be sorted ascending; an empty list never enters the loop and returns -1.
            // Example: [1, 3, 5, 7] and 5 give middle 1 (3 < 5, so left = 2), then middle 2, which
            // matches and returns 2. With duplicate values, whichever matching index is probed
            // first is returned.
            int left = 0;
            int right = arr.Count - 1;
            //中间量的值
            //如果中间量的值等于元素，就跳出循环
            // 二分查找的基础是数组有序 arr 数组
            while (left <= right)
            {
                int middle = (left + right) / 2;

                if (value == arr[middle])
                {
                    return middle;
                }
                else if (value > arr[middle])
                {
                    left = middle + 1;
                }
                else
                {
                    right = middle - 1;
                }
            }

            return -1; //没找到返回-1
        }

        #region 时间格式

        /// <summary>
        /// 获取时间戳格式
        /// </summary>
        public static string GetHourTimeFormat(string timeStr)
        {
            // Keeps the first eight characters, the hh:mm:ss part of a TimeSpan string such as
            // 01:02:03.5000000; the string must have at least eight characters.
            return timeStr.Substring(0, 8);
        }

        /// <summary>
        /// 获取时间戳格式
        /// </summary>
        public static string GetMinuteTimeFormat(string timeStr)
        {
            // Keeps five characters from index 3, the mm:ss part of hh:mm:ss text; a TimeSpan of
            // one day or more has a day prefix, which shifts this slice.
            return timeStr.Substring(3, 5);
        }
        
        #endregion

        public static void AddOnlyListener(this Button.ButtonClickedEvent btn, UnityAction action)
        {
            // RemoveAllListeners clears only listeners added from code, not ones assigned in the
            // inspector, so the given action becomes the only code-added listener.
            btn.RemoveAllListeners();
            btn.AddListener(action);
        }

        public static void Layer(this Transform transform, int layer)
        {
            // Passing true includes inactive children, and the result contains the root transform
            // itself, so the whole hierarchy gets the layer.
            var children = transform.GetComponentsInChildren<Transform>(true);
            foreach (var tra in children)
            {
                tra.gameObject.layer = layer;
            }
        }


        #region 时间换算

        /// <summary>
        /// 时间转换时间戳
        /// </summary>
        /// <param name="dateTime">2018-10-01T05:47:21.9005051Z</param>
        /// <returns></returns>
        public static string TimeSwitchTimestamp(DateTime dateTime)
        {
            // Counts seconds from 1970-01-01 08:00 with the DateTime's Kind ignored;
            // Convert.ToInt32 rounds to the nearest second and throws OverflowException outside
            // the int range. Example: 1970-01-01 08:01:00 gives "60".
            DateTime centuryBegin = new DateTime(1970, 1, 1, 8, 0, 0);
            return Convert.ToInt32((dateTime - centuryBegin).TotalSeconds).ToString();
        }

        /// <summary>
        /// 时间戳转时间
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime TimestampSwitchTime(string timeStamp) //2018-10-01 05:50:35
        {
            // Appending seven zeros turns seconds into ticks (10,000,000 ticks per second): "60"
            // becomes 600000000 ticks, which is 60 seconds added to the converted 1970 start; text
            // that is not a number makes long.Parse throw.
            DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dateTimeStart.Add(toNow);
        }
        
        

        #endregion

        #region 数字转换段位

        /// <summary>
        /// int 转 换种类
        /// </summary>
        /// <param name="danGradingReplaceNum">int类型数据</param>
        public static DanGradingData GetDanGradingData(int danGradingReplaceNum)
        {
            // The packed number holds the rank in its seventh digit from the right, the level in
            // its fourth, and the stars in what remains after both are subtracted. Example:
            // 3004012 gives rank 3 and level 4, and 3004012 - 3000000 - 4000 leaves 12 stars.
            DanGradingData danGradingData = new DanGradingData();
            WriteData(danGradingReplaceNum);
            void WriteData(int number) //写入数值
            {
                danGradingData.danGradingNum = FindNum(number, 7); //段位
                danGradingData.levelNum = FindNum(number, 4); //级别
            }

            int danGrade = danGradingData.danGradingNum * 1000000;
            int level = danGradingData.levelNum * 1000;
            danGradingData.starNum = danGradingReplaceNum - danGrade - level; //星数量


            return danGradingData;
        }

        /// <summary>
        /// 获取一个数的第N位
        /// </summary>
        /// <param name="num">数字本</param>
        /// <param name="n">第几位</param>
        /// <returns></returns>
        public static int FindNum(int num, int n)
        {
            // Returns the nth digit counting from the right, starting at 1 for the units digit:
            // for 3004012 and n = 4, the remainder mod 10000 is 4012, times 10 is 40120, and
            // dividing by 10000 gives 4.
            int powerOfTen = (int)Math.Pow(10, n);
            return (num - num / powerOfTen * powerOfTen) * 10 / powerOfTen;
        }

        #endregion
    }
}
