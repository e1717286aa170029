// Stand-in for XLabs (XLabs.IoC, XLabs.Platform), which no registry serves: only the members the
// app calls. The host sets the resolver with Resolver.SetResolver, as MainActivity does, and its
// resolver hands out the host's IDevice (Id, PhoneService).
using System;

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }

    public static class Resolver
    {
        private static IResolver resolver;

        public static void SetResolver(IResolver resolver)
        {
            Resolver.resolver = resolver;
        }

        public static T Resolve<T>() where T : class
        {
            if (resolver == null)
                throw new InvalidOperationException("Resolver not set.");
            return resolver.Resolve<T>();
        }
    }
}

namespace XLabs.Platform.Services
{
    public interface IPhoneService
    {
        void DialNumber(string number);
    }
}

namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        string Id { get; }

        /// <summary>
        /// Null on a device that cannot make calls.
        /// </summary>
        XLabs.Platform.Services.IPhoneService PhoneService { get; }
    }
}
