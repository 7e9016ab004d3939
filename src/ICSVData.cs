using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CSV配置表基类：首行为列名，首列为行的key
/// </summary>
public abstract class ICSVData<T>
{
    //行key -> (列名 -> 值)
    private readonly Dictionary<string, Dictionary<string, string>> m_Rows = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// 通过Resources读取名为name的表
    /// </summary>
    protected void InitData(string name)
    {
        string[] lines = Resources.Load<TextAsset>(name).text.Replace("\r", "").Split('\n');
        string[] columns = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            if (string.IsNullOrEmpty(lines[i]))
            {
                continue;
            }
            string[] cells = lines[i].Split(',');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 1; j < columns.Length && j < cells.Length; j++)
            {
                row[columns[j]] = cells[j];
            }
            m_Rows[cells[0]] = row;
        }
    }

    /// <summary>
    /// 获取key行column列的值
    /// </summary>
    public string GetProperty(string column, string key)
    {
        return m_Rows[key][column];
    }

    public int GetPropertyToInt(string column, string key)
    {
        return int.Parse(GetProperty(column, key));
    }
}
