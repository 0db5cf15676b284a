using System.Collections.Generic;
using uFrame.Kernel;
using UniRx;

namespace Welravia.Tests
{
    /// <summary>What the tests need around the game: the events published on the kernel, recorded.</summary>
    public static class TestKit
    {
        public static List<T> Record<T>()
        {
            var list = new List<T>();
            uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(list.Add);
            return list;
        }

        public static void Publish<T>(T message)
        {
            uFrameKernel.EventAggregator.Publish(message);
        }
    }
}
