using System;
using System.Linq;
using Facebook.Unity.Example;
using Game.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests.Start
{
    /// <summary>The Facebook SDK's example menus on the engine stand-in, as the FacebookMenus example hosts them.</summary>
    public class FacebookMenusTests : IDisposable
    {
        public FacebookMenusTests()
        {
            EngineLoop.Reset();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
        }

        [Fact]
        public void GetAppLinkOnAppLinksReachesHandleResultWithTheStandInsAnswer()
        {
            // The menu type is looked up by name in the SDK assembly, which is reached through
            // FacebookAPI.
            var appLinks = (MenuBase)EngineLoop.CreateSceneObject(typeof(FacebookAPI).Assembly.GetType("Facebook.Unity.Example.AppLinks"));
            ConsoleBase.Press("Get App Link");
            EngineLoop.RunFrame(0.1f);

            Assert.Equal("Success", appLinks.Status);
            Assert.Equal("Success Response: {\"url\":\"\"}", LogView.Lines.Last());
        }
    }
}
