/*
 * Delays translation until typing pauses: each text change starts a one-second timer or resets its
 * tick count, and once two ticks pass with no new input, the text goes to
 * TranslateHelper.Translate and each returned line is written to txtOutput.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace Translation
{
    public partial class TranslationControl : UserControl
    {
        private bool isEnable = false; //标记定时器状态，避免启用多个
        private int time = 0; //用作计时
        DispatcherTimer timer = new DispatcherTimer(); //定时器避免频繁请求网络

        public TranslationControl()
        {
            InitializeComponent();

            timer.Interval = new TimeSpan(0, 0, 1); //定时器间隔1秒
            timer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// 翻译逻辑
        /// </summary>
        private void Translation()
        {
            string text = txtInput.Text;
            List<string> results = TranslateHelper.Translate(text);
            txtOutput.Text = "";
            foreach (var re in results)
            {
                txtOutput.Text += re + "\n";
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
            time++;
            // Typing clears time but leaves the timer's phase alone, so this fires on the second
            // tick after the last change, one to two seconds later.
            if (time > 1) //输入完成超过两秒进行翻译
            {
                this.Translation(); //翻译

                time = 0;
                timer.Stop();
                isEnable = false;
            }
        }

        private void txtInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isEnable == false)
            {
                // The isEnable check keeps a single timer running.
                timer.Start();
                time = 0;
                isEnable = true;
            }
            else
            {
                time = 0; //重新开始计时
            }
        }
    }
}
