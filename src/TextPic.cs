/*
 * A Text component that places inline images for tags of the form name=X size=N found in its text.
 * Each time its vertices are marked dirty, UpdateQuadImage finds the tags and records, for each,
 * the vertex index of the tag's last character. It readies one pooled child Image per tag with the
 * named sprite and a square size, and disables any surplus images. When the mesh is built,
 * OnPopulateMesh moves the i-th image to the x position of the i-th recorded vertex.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class TextPic : Text
{
    #region Cache Regex

    /// <summary>
    /// 图片标记的正则表达式
    /// </summary>
    private static readonly Regex s_Regex = new Regex(@"name=(\w+) size=(\d+)", RegexOptions.Singleline);

    #endregion Cache Regex

    #region unity method

    /// <summary>
    /// Unity OnDirty callback.
    /// </summary>
    public override void SetVerticesDirty()
    {
        // The base call queues the mesh rebuild, and the image bookkeeping runs right away, so the
        // indices are ready when OnPopulateMesh runs.
        base.SetVerticesDirty();
        UpdateQuadImage();
    }

    /// <summary>
    /// Update quad image.
    /// </summary>
    protected void UpdateQuadImage()
    {
        //下面的代码相当于将以下字符串根据正则表达式进行分割，便于插入图片
        //name = "icon_1" 
        //size = "32"

        m_ImagesVertexIndex.Clear();

        // The vertex stream holds two triangles, six vertices, per character, and the fourth corner
        // comes fifth. Example: a tag at index 5 of length 16 ends at character 20, giving
        // 20 × 6 + 4 = 124.
        foreach (Match match in s_Regex.Matches(text))
        {
            //获取一个文字中的四个顶点索引
            var index = (match.Index + match.Length - 1) * 6 + 4;
            //加到List中，因为顶点数据是从mesh中获得的，是一个list储存的数据
            m_ImagesVertexIndex.Add(index); 

            //markup clean
            {
                // Entries for destroyed images are dropped. Only an empty pool is refilled from
                // existing child Images, so the first tags reuse images already under this object.
                m_ImagesPool.RemoveAll(image => image == null);
                //如果图片资源池是空的，那么就获取内部所有图片，存到资源池里
                if (m_ImagesPool.Count == 0)
                    GetComponentsInChildren<Image>(m_ImagesPool);
            }
            //容器中的图片个数大于图片池里的图片个数时，需要给资源池里增加对象
            if (m_ImagesVertexIndex.Count > m_ImagesPool.Count)
            {
                var resources = new DefaultControls.Resources();
                var go = DefaultControls.CreateImage(resources);
                go.layer = gameObject.layer;
                var rt = go.transform as RectTransform;
                if (rt)
                {
                    rt.SetParent(transform);
                    rt.localPosition = Vector3.zero;
                    rt.localRotation = Quaternion.identity;
                    rt.localScale = Vector3.one;
                }
                //CreateImage返回的对象已经赋予Image脚本，那么之前Image里应该有了这个Image组件
                m_ImagesPool.Add(go.GetComponent<Image>());
            }
            //不断添加新图片到图片池里，最后再将其设置为图片参数(名称,size值)
            var spriteName = match.Groups[1].Value;
            // The pattern allows digits only, so the size parses as a whole number such as 32.
            var size = float.Parse(match.Groups[2].Value);
            // Match i pairs with pool image i, the same pairing that OnPopulateMesh uses.
            var tagImage = m_ImagesPool[m_ImagesVertexIndex.Count - 1];
            //当这个image的图片没有或者图片名与正则获取的图片ID不一样的时候，就应该将参入的ID号用来设置这个image的sprite
            if (tagImage.sprite == null || tagImage.sprite.name != spriteName)
            {

                // The sprite is loaded from a Resources path equal to the tag name, and it is
                // reloaded only when the name differs.
                tagImage.sprite = Resources.Load<Sprite>(spriteName);
            }
            //然后设置image的图片宽度等于获取组中的值
            tagImage.rectTransform.sizeDelta = new Vector2(size, size);
            tagImage.enabled = true;
        }
        //直到遍历完图片池所有对象
        for (var i = m_ImagesVertexIndex.Count; i < m_ImagesPool.Count; i++)
        {
            // Images beyond the tag count are hidden rather than destroyed, so they can be reused.
            if (m_ImagesPool[i])
                m_ImagesPool[i].enabled = false;
        }
    }

    /// <summary>
    /// OnPopulateMesh
    /// </summary>
    /// <param name="vh"></param>
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        //father处理
        base.OnPopulateMesh(vh);

        //将vh写入stream
        var verts = new List<UIVertex>();
        // The stream lists six vertices per character, which matches the index formula in
        // UpdateQuadImage.
        vh.GetUIVertexStream(verts);

        //写入顶点信息
        for (var i = 0; i < m_ImagesVertexIndex.Count; i++)
        {
            var endIndex = m_ImagesVertexIndex[i];
            // Example: a 32-wide image whose vertex lies at x = 100 is placed at x = 100 - 16 - 4
            // = 80, with y fixed at 0.
            var rt = m_ImagesPool[i].rectTransform;
            //单个图片的尺寸
            var imageSize = rt.sizeDelta;
            // A tag whose index falls past the generated vertices, for example when the text is
            // cut off, keeps its previous position.
            if (endIndex < verts.Count)
            {
                //将图片移动到对应文字的位置
                rt.anchoredPosition = new Vector2(verts[endIndex].position.x - imageSize.x / 2 - 4, 0);
            }
        }
    }
    #endregion unity method

    #region private data

    /// <summary>
    /// The images pool.
    /// </summary>
    private readonly List<Image> m_ImagesPool = new List<Image>();

    /// <summary>
    /// The images vertex index.
    /// </summary>
    private readonly List<int> m_ImagesVertexIndex = new List<int>();

    #endregion private data
}
