/*
 * Checks that configured agents resolve an interface to its mapped class. A singleton mapping
 * hands back one shared object even through a second GetAgent call, a new-instance mapping builds
 * a fresh one on each call, and an extra key picks a separate mapping. Lookups with no mapping
 * throw BeldetorConfigurationException. The DAO agent reads its mappings from a module-named XML
 * file in the application base directory, which the last test writes before asking for the agent.
 */
using System;
using System.IO;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.Configuration.Exceptions;
using Xunit;

namespace Beldetor.Tests
{
    public interface IAgentTestService { }
    public interface IAgentTestDao { }
    /// <summary>
    /// The XML written below names these types in assembly Beldetor.PGEO.Tests, so they must stay
    /// in that assembly and namespace for the mappings to resolve.
    /// </summary>
    internal class AgentTestService : IAgentTestService { }
    internal class AgentTestOtherService : IAgentTestService { }
    internal class AgentTestDao : IAgentTestDao { }

    public class AgentTests
    {
        [Fact]
        public void SingletonIsSharedAcrossAgents()
        {
            IAgentTestService first = BlAgentConfigurationSection.GetAgent("baseTestBlSection").Get<IAgentTestService>();
            Assert.IsType<AgentTestService>(first);
            Assert.Same(first, BlAgentConfigurationSection.GetAgent("baseTestBlSection").Get(typeof(IAgentTestService)));
        }

        [Fact]
        public void NewInstanceFetcherCreatesEachTime()
        {
            var agent = BlAgentConfigurationSection.GetAgent("baseTestBlSection");
            Assert.NotSame(agent.Get<IAgentTestDao>(), agent.Get<IAgentTestDao>());
        }

        [Fact]
        public void AdditionalKeySelectsItsOwnMapping()
        {
            Assert.IsType<AgentTestOtherService>(BlAgentConfigurationSection.GetAgent("baseTestBlSection").Get<IAgentTestService>("other"));
        }

        [Fact]
        public void UnmappedTypeThrows()
        {
            var agent = BlAgentConfigurationSection.GetAgent("baseTestBlSection");
            Assert.Throws<BeldetorConfigurationException>(() => agent.Get<IDisposable>());
            // A key chooses only its own mapping: IAgentTestDao resolves without a key, but there
            // is no mapping for it under "other", and the lookup does not fall back.
            Assert.Throws<BeldetorConfigurationException>(() => agent.Get<IAgentTestDao>("other"));
        }

        [Fact]
        public void DaoAgentReadsTheModuleMappingsFile()
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BaseTest.xml"),
                "<mappings><add requestedType=\"Beldetor.Tests.IAgentTestDao, Beldetor.PGEO.Tests\" implementationType=\"Beldetor.Tests.AgentTestDao, Beldetor.PGEO.Tests\" /></mappings>");
            Assert.IsType<AgentTestDao>(DaoAgentConfigurationSection.GetAgent("BaseTest").Get<IAgentTestDao>());
            Assert.Throws<BeldetorConfigurationException>(() => DaoAgentConfigurationSection.GetAgent("BaseTest").Get<IAgentTestService>());
            // A module with no mappings file fails at GetAgent itself, before any Get is called.
            Assert.Throws<BeldetorConfigurationException>(() => DaoAgentConfigurationSection.GetAgent("NoSuchModule"));
        }
    }
}
