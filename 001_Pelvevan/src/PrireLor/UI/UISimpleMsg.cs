/*
 * Shows short floating text notices that rise and then return to a pool, with a limit on how many
 * copies of the same text are on screen at once. Boxes are cloned from preSimpleMsgBox and reused
 * through the pool, and the pool's callbacks are hooked up only while this component is enabled.
 * Each text has its own queue in simpleMsgDic. A box is queued when it is shown and dequeued when
 * its move finishes, so the queue's length equals the number of live copies of that text.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using PrireLor.Common;
using PrireLor.UI;

namespace PrireLor.UI
{
public class UISimpleMsg : UIBase
{
    /// <summary>
    /// ui 类型
    /// </summary>
    public override UIType UIType => UIType.WarningUI;

    /// <summary>
    /// 对象池
    /// </summary>
    ObjectPoolFactroy<GameObject> ObjectPools = new ObjectPoolFactroy<GameObject>();

    /// <summary>
    /// 对象池中的物体 的方法
    /// </summary>
    private void OnEnable()
    {
        ObjectPools.OnIfSpawn += ObjectPools_OnIfSpawn;
        ObjectPools.OnSpawning += ObjectPools_OnSpawning;
        ObjectPools.OnCycleSpawning += ObjectPools_OnCycleSpawning;
        ObjectPools.OnRemoveing += ObjectPools_OnRemoveing;
        ObjectPools.OnClearAll += ObjectPools_OnClearAll;
    }

    private void OnDisable()
    {
        ObjectPools.OnIfSpawn -= ObjectPools_OnIfSpawn;
        ObjectPools.OnSpawning -= ObjectPools_OnSpawning;
        ObjectPools.OnCycleSpawning -= ObjectPools_OnCycleSpawning;
        ObjectPools.OnRemoveing -= ObjectPools_OnRemoveing;
        ObjectPools.OnClearAll -= ObjectPools_OnClearAll;
    }


    private void ObjectPools_OnClearAll(List<GameObject> obj)
    {
        for (int i = 0; i < obj.Count; i++)
        {
            Destroy(obj[i]);
        }
    }

    private void ObjectPools_OnRemoveing(GameObject obj)
    {
        obj.SetActive(false);
    }

    private void ObjectPools_OnCycleSpawning(GameObject obj)
    {
        // A reused box is reset to the template's position because its previous rise moved it up.
        obj.transform.SetParent(preSimpleMsgBox.transform.parent);
        obj.transform.localPosition = preSimpleMsgBox.transform.localPosition;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);
    }

    private GameObject ObjectPools_OnSpawning()
    {
        GameObject box = Instantiate(preSimpleMsgBox);
        box.transform.SetParent(preSimpleMsgBox.transform.parent);
        box.transform.localPosition = preSimpleMsgBox.transform.localPosition;
        box.transform.localScale = Vector3.one;
        box.SetActive(true);
        return box;
    }

    /// <summary>
    /// The pool treats an inactive object as free to reuse, which is why removing a box only
    /// deactivates it.
    /// </summary>
    private bool ObjectPools_OnIfSpawn(GameObject arg)
    {
        return !arg.activeSelf;

    }
    //消息队列
    Dictionary<string, Queue<GameObject>> simpleMsgDic = new Dictionary<string, Queue<GameObject>>();

    /// <summary>
    /// 显示信息框
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="count"></param>
    public void ShowSimpleMsg(string msg, int count = 1)
    {

        if (!simpleMsgDic.ContainsKey(msg))
        {
            simpleMsgDic.Add(msg, new Queue<GameObject>());
        }
        // With count 1 and one box already showing this text, the call is dropped; with count 2, a
        // second box would appear.
        if (simpleMsgDic[msg].Count >= count)
        {
            return;
        }

        GameObject infoBox = ObjectPools.SpawnObject(); ;
        infoBox.GetComponentInChildren<UnityEngine.UI.Text>().text = msg;
        simpleMsgDic[msg].Enqueue(infoBox);
        // The box rises to local Y 100 over two seconds. All boxes of one text use the same
        // duration and finish in the order they were shown, so dequeuing the oldest removes the
        // box that just finished.
        infoBox.transform.DOLocalMoveY(100, 2f).OnComplete(() =>
        {
            RemoveSimpleBox(msg);
        });
    }

    /// <summary>
    /// 移除信息框
    /// </summary>
    private void RemoveSimpleBox(string msg)
    {
        GameObject infoBox = simpleMsgDic[msg].Dequeue();
        ObjectPools.RemoveObject(infoBox);
    }

    /// <summary>
    /// 物体
    /// </summary>
    public GameObject preSimpleMsgBox;

    public override void OnClose()
    {
        base.OnClose();
        ObjectPools.ClearPools();
    }
}
}
