using Microsoft.Extensions.Configuration;
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Garretor.Dispenser.Extensions
{
    /// <summary>
    /// 配置文件扩展方法
    /// </summary>
    public static class ConfigurationExtension
    {
        /// <summary>
        /// Writes value as the top-level section sectionName of the JSON file fileName in
        /// AppContext.BaseDirectory, keeping the file's other sections, then reloads the
        /// configuration where it is an IConfigurationRoot so that it reads the new values.
        /// </summary>
        /// <param name="configuration">配置文件</param>
        /// <param name="sectionName">节点名称</param>
        /// <param name="value">节点内容</param>
        /// <param name="fileName">JSON 文件名称</param>
        public static void Set<TValue>(this IConfiguration configuration, string sectionName, TValue value, string fileName)
        {
            var path = Path.Combine(AppContext.BaseDirectory, fileName);
            var root = JsonNode.Parse(File.ReadAllText(path));

            root[sectionName] = JsonSerializer.SerializeToNode(value);
            File.WriteAllText(path, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));

            (configuration as IConfigurationRoot)?.Reload();
        }
    }
}
