/*
 * Tests EmailSettingResolver.GetEmailSetting. The first ApplicationEmailSetting whose id matches
 * is returned; otherwise, even when the list is null, DefaultEmailSetting is returned. Assert.Same
 * checks that the very instances come back, not equal copies.
 */
using System;
using Xunit;

namespace GALREVAN.EmailService.Tests
{
    public class EmailSettingResolverTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own id and
        /// settings objects.
        /// </summary>
        private readonly Guid _applicationId = Guid.NewGuid();
        private readonly EmailSettings _defaultSetting = new EmailSettings();
        private readonly EmailSettings _firstSetting = new EmailSettings();

        private EmailServiceSettings Settings(params ApplicationEmailSetting[] applicationEmailSettings)
        {
            return new EmailServiceSettings { DefaultEmailSetting = _defaultSetting, ApplicationEmailSettings = applicationEmailSettings };
        }

        [Fact]
        public void MatchingApplicationGivesItsSettingsAndTheFirstOfDuplicatesWins()
        {
            // The match sits second, after an unrelated id, and is followed by a duplicate holding
            // a different instance. Getting _firstSetting back therefore shows that the search
            // passes non-matches and stops at the first match.
            var settings = Settings(
                new ApplicationEmailSetting { ApplicationId = Guid.NewGuid(), EmailSetting = new EmailSettings() },
                new ApplicationEmailSetting { ApplicationId = _applicationId, EmailSetting = _firstSetting },
                new ApplicationEmailSetting { ApplicationId = _applicationId, EmailSetting = new EmailSettings() });

            Assert.Same(_firstSetting, EmailSettingResolver.GetEmailSetting(settings, _applicationId));
        }

        [Fact]
        public void UnknownIdOrNoApplicationSettingsGiveTheDefault()
        {
            var settings = Settings(new ApplicationEmailSetting { ApplicationId = Guid.NewGuid(), EmailSetting = _firstSetting });

            Assert.Same(_defaultSetting, EmailSettingResolver.GetEmailSetting(settings, _applicationId));
            // Passing null to the params parameter passes a null array, not an array holding null,
            // so ApplicationEmailSettings is null here.
            Assert.Same(_defaultSetting, EmailSettingResolver.GetEmailSetting(Settings(null), _applicationId));
        }
    }
}
