/*
 * Shared helpers: string shortcuts, a depth-first walk over tree nodes and a random integer picker
 * that includes both bounds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static string[] Split(this string value, string separator, StringSplitOptions options)
        {
            return value.Split(new[] { separator }, options);
        }
    }

    public static class TreeviewHelper
    {
        public static IEnumerable<TreeNode> Descendants(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Each parent comes before its children: A with child B, then C, yields A, B, C.
                yield return node;
                foreach (var child in Descendants(node.Nodes))
                {
                    yield return child;
                }
            }
        }
    }

    public class RandomGenerator
    {
        static readonly Random random = new Random();

        public int RandomNumber(int min, int max)
        {
            // Random.Next leaves out its upper bound, so the +1 makes max reachable: 2 and 5 give
            // 2, 3, 4 or 5.
            return random.Next(min, max + 1);
        }
    }
}
