// Stand-in for the maker's Garretor.Logging library, which no registry serves: it hands on to
// the NullLoggerFactory of Microsoft.Extensions.Logging.Abstractions.
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Garretor.Logging
{
    /// <summary>
    /// Process-wide logger factory, ready before any other type uses it.
    /// </summary>
    public static class LoggerFactory
    {
        /// <summary>
        /// 日志工厂
        /// </summary>
        public static ILoggerFactory Instance { get; } = NullLoggerFactory.Instance;
    }
}
