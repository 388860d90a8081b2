/*
 * Turns a text command of exactly two space-separated words into a deferred Action against the
 * gateway, so no gateway call happens until the caller invokes the result. Profile ids "0", "1"
 * and "2" map to the demo profile constants, and the gateway's current enable flag or active
 * profile is read only when the action runs.
 */
using System;
using System.Globalization;
using Fentetia.Pcee.Common.Properties;
using Fentetia.Interop;

namespace Fentetia.Pcee.Demo
{
    public class CommandParser
    {
        private const int OnStateProfile = 240;
        private const int MusicStateProfile = 241;
        private const int MovieStateProfile = 242;

        private IFentetiaGateway gateway;

        public CommandParser(IFentetiaGateway gateway)
        {
            this.gateway = gateway;
        }

        public Action GetCommand(String text)
        {
            Action action = null;

            if (text != null)
            {
                text = text.Trim();
                // Repeated spaces collapse, so "SetActiveProfile   2" still gives two chunks;
                // other whitespace inside the text is not a separator.
                var chunks = text.Split(new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (chunks.Length == 2)
                {
                    switch (chunks[0])
                    {
                        case "SetActiveProfile":
                            var profile = GetDemoProfile(chunks[1]);
                            // Unknown profile ids throw, while an unknown verb or a wrong word
                            // count only yields null.
                            if (profile == null)
                            {
                                throw new InvalidOperationException(
                                    String.Format(CultureInfo.InvariantCulture, "Invalid command: '{0}'", text));
                            }

                            action = () => this.gateway.SetDemoProfileAndEnable(profile.Value, this.gateway.IsFentetiaEnabled);
                            break;

                        case "SetFentetiaEnable":
                            // The assignment stores the new flag on the gateway before the call;
                            // any argument other than "1" disables.
                            action = () => this.gateway.SetDemoProfileAndEnable(
                                TransformToDemoProfile(this.gateway.ActiveProfile), this.gateway.IsFentetiaEnabled = (chunks[1] == "1"));
                            break;
                    }
                }
            }
            return action;
        }

        private static int? GetDemoProfile(string profileId)
        {
            int? profile = null;
            switch (profileId)
            {
                case "0": profile = OnStateProfile; break;
                case "1": profile = MusicStateProfile; break;
                case "2": profile = MovieStateProfile; break;
            }
            return profile;
        }

        /// <summary>
        /// Plain ids 0 to 2 map to demo profiles and demo values pass through, so 241 stays 241,
        /// while anything else, such as 5, falls back to 240.
        /// </summary>
        private static int TransformToDemoProfile(int profileId)
        {
            switch (profileId)
            {
                case 0:
                    return OnStateProfile;
                case 1:
                    return MusicStateProfile;
                case 2:
                    return MovieStateProfile;
                case OnStateProfile:
                case MusicStateProfile:
                case MovieStateProfile:
                    return profileId;
                default:
                    return OnStateProfile;
            }
        }
    }
}
