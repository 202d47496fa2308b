// Checks the campaign editor's pages in headless Chromium the way Controls/CampaignEmailEditor drives them in
// WebView2: a window.chrome.webview shim records what the page posts and delivers what the control posts.
// usage: node editor-pages.js design|source <output>/Resources [screenshot.png]
const { chromium } = require('playwright-core');
const assert = require('assert');
const path = require('path');

const [which, resources, screenshot] = process.argv.slice(2);

function shim() {
  const listeners = [];
  window.SHOW_MENUBAR = false; // as the control registers it before the page's scripts run
  window.chrome = window.chrome || {};
  window.chrome.webview = {
    posted: [],
    postMessage: m => window.chrome.webview.posted.push(m),
    addEventListener: (type, f) => listeners.push(f),
    deliver: s => listeners.forEach(f => f({ data: s })),
  };
}

// As HttpUtility.JavaScriptStringEncode writes a value into the control's single-quoted literals.
const literal = s => "'" + JSON.stringify(s).slice(1, -1).replace(/'/g, '\\u0027') + "'";
const posted = page => page.evaluate(() => window.chrome.webview.posted);
const html = '<h1>Spring news</h1>\n<p>Hello {{First}}, see <a href="https://example.com/offer">our offer</a>.</p>';

async function design(page) {
  await page.waitForFunction(() => window.chrome.webview.posted.includes('state:ready'));
  // The control answers the first ready with the queued theme; the page rebuilds the editor and is ready again.
  await page.evaluate("applyTheme('light', '#FFFFFF', '#F3F3F3', '#D0D0D0', '#0078D7')");
  await page.waitForFunction(() => window.chrome.webview.posted.filter(m => m === 'state:ready').length === 2);

  await page.evaluate(`setContent(${literal(html)});`);
  assert.strictEqual((await posted(page)).pop(), 'state:setContentApplied');
  assert.strictEqual(await page.evaluate(() => tinymce.activeEditor.getContent()), html);

  await page.evaluate(() => tinymce.activeEditor.selection.select(tinymce.activeEditor.dom.select('h1')[0], true));
  assert.strictEqual(await page.evaluate('getSelectionHtmlForSource()'), 'Spring news');
  await page.evaluate("execCmd('Bold', '')");
  await page.evaluate(() => tinymce.activeEditor.selection.collapse(false));
  await page.evaluate(`execCmd('InsertText', ${literal('{{Last}}')})`);
  await page.evaluate(`receiveImage(${literal('C:\\Images\\logo one.png')});`);
  const content = (await posted(page)).filter(m => m.startsWith('content:')).pop();
  assert.ok(content.includes('<strong>Spring news{{Last}}'), content);
  assert.ok(content.includes('<img src="file:///C:/Images/logo%20one.png" alt="">'), content);

  await page.click('button[aria-label="Insert image"]');
  assert.strictEqual((await posted(page)).pop(), 'action:selectImage');
  if (screenshot) await page.screenshot({ path: screenshot });

  await page.evaluate('setPreviewMode(true)');
  assert.strictEqual(await page.evaluate(() => tinymce.activeEditor.mode.get()), 'readonly');
  assert.ok(!(await page.isVisible('.tox-editor-header')));
  await page.frameLocator('iframe').locator('a').click();
  assert.strictEqual((await posted(page)).pop(), 'action:openExternal:https://example.com/offer');
  await page.evaluate('setPreviewMode(false)');
  assert.strictEqual(await page.evaluate(() => tinymce.activeEditor.mode.get()), 'design');
}

async function source(page) {
  const deliver = message => page.evaluate(s => window.chrome.webview.deliver(s), JSON.stringify(message));
  await page.waitForFunction(() => window.chrome.webview.posted.some(m => m.type === 'ready'));

  await deliver({ type: 'setContent', html, stable: false });
  await deliver({ type: 'getContent' });
  assert.deepStrictEqual((await posted(page)).slice(1), [{ type: 'contentResponse', html }]);

  await deliver({ type: 'selectHtml', html: '<a href="https://example.com/offer">our offer</a>' });
  assert.strictEqual(await page.evaluate(() => cm.getSelection()), '<a href="https://example.com/offer">our offer</a>');
  await page.keyboard.press('End');
  await page.keyboard.type('!');
  assert.deepStrictEqual((await posted(page)).pop(), { type: 'contentChanged', html: html + '!' });

  await deliver({ type: 'setTheme', theme: 'dark', bg: '#282A36' });
  assert.ok(await page.evaluate(() => document.querySelector('.CodeMirror').classList.contains('cm-s-dracula')));
}

(async () => {
  const browser = await chromium.launch({
    executablePath: '/usr/bin/chromium',
    args: ['--no-sandbox', '--disable-gpu', '--disable-quic', '--no-first-run', '--disable-background-networking',
      '--disable-component-update', '--disable-sync'],
  });
  try {
    const page = await browser.newPage({ viewport: { width: 900, height: 560 } });
    const errors = [];
    page.on('pageerror', e => errors.push(e.message));
    await page.addInitScript(shim);
    const file = which === 'design' ? 'TinyMCE/editor.html' : 'CodeMirror/source.html';
    await page.goto('file://' + path.resolve(resources, file));
    await (which === 'design' ? design(page) : source(page));
    assert.deepStrictEqual(errors, []);
    console.log(`${which} page: ok`);
  } finally {
    await browser.close();
  }
})().catch(e => { console.log(e); process.exit(1); });
