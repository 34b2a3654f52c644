/*
 * Extension methods for partial application: each fixes one or two arguments of a two- or
 * three-argument Func and returns a Func over the remaining arguments, keeping their original
 * order. For example, with f of type Func<int, string, string>, f.Partial<int, string, string>(3)
 * yields b => f(3, b). The bound values are captured by the returned lambda and used on every
 * call.
 */
using System;

/*
 * Functions that enable partial function application.
 */
namespace GramMetrics {
    internal static class Lambda {
        public static Func<B, R> Partial<A, B, R>(this Func<A, B, R> f, A a) {
            return (b) => f(a, b);
        }

        public static Func<A, R> Partial<A, B, R>(this Func<A, B, R> f, B b) {
            return (a) => f(a, b);
        }

        public static Func<B, C, R> Partial<A, B, C, R>(this Func<A, B, C, R> f, A a) {
            return (b, c) => f(a, b, c);
        }

        public static Func<A, C, R> Partial<A, B, C, R>(this Func<A, B, C, R> f, B b) {
            return (a, c) => f(a, b, c);
        }

        public static Func<A, B, R> Partial<A, B, C, R>(this Func<A, B, C, R> f, C c) {
            return (a, b) => f(a, b, c);
        }

        public static Func<C, R> Partial<A, B, C, R>(this Func<A, B, C, R> f, A a, B b) {
            return (c) => f(a, b, c);
        }

        public static Func<B, R> Partial<A, B, C, R>(this Func<A, B, C, R> f, A a, C c) {
            return (b) => f(a, b, c);
        }

        public static Func<A, R> Partial<A, B, C, R>(this Func<A, B, C, R> f, B b, C c) {
            return (a) => f(a, b, c);
        }
    }
}
