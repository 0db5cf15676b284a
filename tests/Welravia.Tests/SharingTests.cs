/*
 * Checks that sharing follows its on/off option and hands a screenshot to NativeShare. It counts
 * NativeShare.Shared before and after, so shares from earlier tests don't affect the result.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Welravia.Example;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class SharingTests
    {
        [Fact]
        public void SharingButtonFollowsTheOptionAndSharesAScreenshot()
        {
            TestKit.BootLevel();
            var sharing = Object.FindObjectOfType<SharingUIView>();
            var container = sharing.transform.Find("UIContainer").gameObject;
            TestKit.Publish(new SetSharingOnCommand { isSharingOn = false });
            Assert.False(container.activeSelf);
            TestKit.Publish(new SetSharingOnCommand { isSharingOn = true });
            Assert.True(container.activeSelf);
            // Baseline of shares already recorded by earlier tests.
            int shared = NativeShare.Shared.Count;

            // One step lets the screenshot be captured and written before the share is read.
            TestKit.Publish(new ShareScreenshotCommand());
            EngineLoop.Step();
            var share = NativeShare.Shared.Skip(shared).Single();
            Assert.True(File.Exists(share.files.Single()));
            Assert.Equal("Local_SharingImage_DefaultText", share.text);

            container.GetComponent<Button>().onClick.Invoke();
            EngineLoop.Step();
            // The visible share button takes the same path as the command, adding a second share.
            Assert.Equal(shared + 2, NativeShare.Shared.Count);
        }
    }
}
